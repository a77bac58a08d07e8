/*
 * A MonoBehaviour component that only carries one public integer id.
 */
using UnityEngine;

public class TabItem : MonoBehaviour {
  public int id;
}
