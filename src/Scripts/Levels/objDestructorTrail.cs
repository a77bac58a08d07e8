/*
 * PlayTrail shows the trail for life_time seconds while moving it along
 * CarController.fire_direction at speed, then hides it.
 */
using UnityEngine;

public class objDestructorTrail : MonoBehaviour {
  public float speed = 150f;
  public float life_time = 0.12f;
  private float timer = 0f;
  private Transform trans;

  void Awake() {
    trans = transform;
  }

  public void PlayTrail() {
    timer = life_time;
    gameObject.SetActive(true);
  }

  void Update() {
    // Idle while the timer is out, for example before the first PlayTrail.
    if (timer <= 0f) return;
    trans.position += CarController.fire_direction * speed * Time.deltaTime;
    timer -= Time.deltaTime;
    if (timer <= 0f) {
      gameObject.SetActive(false);
    }
  }
}
