/*
 * Subclasses NetworkManager with no members of its own, so it behaves as the base class does.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

public class MyNetworkManager : NetworkManager {
  
}
