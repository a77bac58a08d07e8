/*
 * After Activate is called, lifts the object straight up in world space and turns on its fire.
 * Speed rises from zero toward max_speed by acceleration per second.
 */
using UnityEngine;

public class AirBalloon : MonoBehaviour {
  public GameObject fire;
  public float max_speed = 3f;
  public float acceleration = 0.6f;
  private float speed = 0f;
  private bool is_active = false;

  public void Activate() {
    is_active = true;
    fire.SetActive(true);
  }

  void Update() {
    if (!is_active) return;
    speed = Mathf.MoveTowards(speed, max_speed, acceleration * Time.deltaTime);
    transform.Translate(Vector3.up * speed * Time.deltaTime, Space.World);
  }
}
