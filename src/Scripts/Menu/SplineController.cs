/*
 * Plays back the ghost car along the path of ReplayController.current_replay, which is parsed from
 * json when the object wakes. Start places the car on the first point and FollowSpline starts the
 * clock. Update then interpolates height, depth and pitch between consecutive points until it
 * reaches the last one. path_recording is the static list that ReplayController turns into json.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

//the ghost car: follows the path of the selected replay, point by point as it was recorded (smooth points a second)
public class SplineController : MonoBehaviour {
  public static SplineController I;
  public static List<CarPath> path_recording = new List<CarPath>();
  public static float smooth = 10f;

  private CarPath[] path = new CarPath[0];
  private Transform trans;
  private Vector3 start_euler;
  private float start_time;
  private bool is_following = false;

  void Awake() {
    I = this;
    trans = transform;
    if (ReplayController.current_replay != null && !string.IsNullOrEmpty(ReplayController.current_replay.path)) {
      path = JsonReader.Deserialize<CarPath[]>(ReplayController.current_replay.path);
    }
    Main.DebugLog("Ghost path: " + path.Length + " points");
  }

  void Start() {
    start_euler = trans.eulerAngles;
    if (path.Length > 0) {
      SetPoint(path[0], path[0], 0f);
    }
  }

  public void FollowSpline() {
    start_time = Time.time;
    is_following = path.Length > 0;
  }

  void Update() {
    if (!is_following) {
      return;
    }

    // smooth points are passed per second: 0.35 s at 10 gives f = 3.5, halfway between points 3
    // and 4.
    float f = (Time.time - start_time) * smooth;
    int i = (int)f;
    // Once at or past the last segment, the car rests on the final point and playback stops.
    if (i >= path.Length - 1) {
      SetPoint(path[path.Length - 1], path[path.Length - 1], 0f);
      is_following = false;
      return;
    }
    SetPoint(path[i], path[i + 1], f - i);
  }

  private void SetPoint(CarPath from, CarPath to, float t) {
    // x is kept. Only y and z follow the path, and the angle a drives the x rotation while the y
    // and z rotations stay as they were at Start.
    Vector3 pos = trans.position;
    pos.y = Mathf.Lerp(from.y, to.y, t);
    pos.z = Mathf.Lerp(from.z, to.z, t);
    trans.position = pos;
    trans.rotation = Quaternion.Euler(Mathf.LerpAngle(from.a, to.a, t), start_euler.y, start_euler.z);
  }

  void OnDestroy() {
    if (I == this) {
      I = null;
    }
  }
}
