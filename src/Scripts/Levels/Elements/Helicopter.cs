/*
 * Spins the rotor from 30% up to full speed over warm_up_time. After that it flies the object
 * along fly_velocity, building up to full speed over three seconds.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour {
  public Transform rotor;
  public float rotor_speed = 1500f;
  public float warm_up_time = 1f;
  public Vector3 fly_velocity = new Vector3(0f, 4f, 3f);
  private float timer = 0f;

  void Update() {
    timer += Time.deltaTime;
    rotor.Rotate(Vector3.up, Mathf.Lerp(rotor_speed * 0.3f, rotor_speed, timer / warm_up_time) * Time.deltaTime);
    if (timer > warm_up_time) {
      // 1.5 seconds after warm-up, the helicopter moves at half of fly_velocity.
      float _accel = Mathf.Clamp01((timer - warm_up_time) / 3f);
      transform.Translate(fly_velocity * _accel * Time.deltaTime, Space.World);
    }
  }
}
