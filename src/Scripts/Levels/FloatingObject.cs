/*
 * Drifts the object by move_speed per second in local space; ResetPosition returns it to where it
 * was at Awake.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour {
  public Vector3 move_speed = new Vector3(0f, 0f, 1f);
  private Transform trans;
  private Vector3 start_local_pos;

  void Awake() {
    trans = transform;
    start_local_pos = trans.localPosition;
  }

  void Update() {
    trans.localPosition += move_speed * Time.deltaTime;
  }

  public void ResetPosition() {
    trans.localPosition = start_local_pos;
  }
}
