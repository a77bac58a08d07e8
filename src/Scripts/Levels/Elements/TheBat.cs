/*
 * Flies the object along fly_direction, with speed growing by acceleration each second, and
 * destroys it once life_time seconds have passed.
 */
using UnityEngine;

public class TheBat : MonoBehaviour {
  public Vector3 fly_direction = new Vector3(0f, 1f, 0.5f);
  public float acceleration = 6f;
  public float life_time = 4f;
  private float speed = 0f;
  private float timer = 0f;

  void Update() {
    timer += Time.deltaTime;
    speed += acceleration * Time.deltaTime;
    transform.Translate(fly_direction.normalized * speed * Time.deltaTime, Space.World);
    if (timer > life_time) {
      Destroy(gameObject);
    }
  }
}
