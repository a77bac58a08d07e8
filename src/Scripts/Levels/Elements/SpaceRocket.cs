/*
 * Launches the rocket: shows its camera and fire once, then climbs world-up with steadily growing
 * speed after ignition_time.
 */
using UnityEngine;

public class SpaceRocket : MonoBehaviour {
  public GameObject rocket_camera;
  public GameObject fire;
  public float ignition_time = 2f;
  public float acceleration = 3f;
  private float timer = 0f;
  private float speed = 0f;

  void Update() {
    // True only on the first frame, before timer grows.
    if (timer == 0f) {
      rocket_camera.SetActive(true);
      fire.SetActive(true);
    }
    timer += Time.deltaTime;
    if (timer > ignition_time) {
      speed += acceleration * Time.deltaTime;
      transform.Translate(Vector3.up * speed * Time.deltaTime, Space.World);
    }
  }
}
