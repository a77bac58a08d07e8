/*
 * Moves the object in world space from rest toward a fixed velocity, changing it by at most
 * acceleration units per second each second.
 */
using UnityEngine;

public class Barge : MonoBehaviour {
  public Vector3 velocity = new Vector3(0f, 0f, 2f);
  public float acceleration = 0.5f;
  private Vector3 current_velocity = Vector3.zero;

  void Update() {
    current_velocity = Vector3.MoveTowards(current_velocity, velocity, acceleration * Time.deltaTime);
    transform.Translate(current_velocity * Time.deltaTime, Space.World);
  }
}
