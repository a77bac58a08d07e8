/*
 * Holds a button's transform, collider, tap flag and start scale; these stay unset until SetScale
 * caches them.
 */
using UnityEngine;

public class Button : MonoBehaviour {
  [System.NonSerialized] public Transform trans;
  [System.NonSerialized] public Collider col;
  [System.NonSerialized] public bool is_tap;
  [System.NonSerialized] public Vector3 start_scale;

  public void SetScale() {
    trans = transform;
    col = GetComponent<Collider>();
    start_scale = trans.localScale;
    is_tap = false;
  }
}
