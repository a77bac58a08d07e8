/*
 * Garage camera eased toward one of its views: SetView moves to a part view for view_hold_time
 * seconds, after which Update returns to view 0; the field of view eases to the static value.
 */
using UnityEngine;

public class CameraGarage : MonoBehaviour {
  public static CameraGarage I;
  public static float field_of_view = 55f;

  //views[0] is the main garage view; the others show a bought part
  public Transform[] views;
  public float move_speed = 3f;
  public float view_hold_time = 3f;

  private Transform trans;
  private Camera cam;
  private int view_id = 0;
  private float view_end_time;

  void Awake() {
    I = this;
    trans = transform;
    cam = GetComponent<Camera>();
  }

  void Start() {
    trans.position = views[0].position;
    trans.rotation = views[0].rotation;
    cam.fieldOfView = field_of_view;
  }

  public static void SetView(int id) {
    I.view_id = id;
    I.view_end_time = Time.time + I.view_hold_time;
  }

  void Update() {
    if (view_id != 0 && Time.time > view_end_time) {
      view_id = 0;
    }
    Transform target = views[view_id];
    // The same fraction each frame gives an exponential ease; on a long frame, t above 1 makes
    // Lerp clamp and snap to the target.
    float t = Time.deltaTime * move_speed;
    trans.position = Vector3.Lerp(trans.position, target.position, t);
    trans.rotation = Quaternion.Slerp(trans.rotation, target.rotation, t);
    cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, field_of_view, t);
  }
}
