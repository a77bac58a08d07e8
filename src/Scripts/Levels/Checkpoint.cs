/*
 * Holds a checkpoint's lamp object and has no behaviour of its own.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
  public GameObject lamp;
}
