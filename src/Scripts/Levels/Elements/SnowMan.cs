/*
 * Starts melting the object on its first frame: shows smoke, shrinks its height linearly and its
 * width by the square root over melt_time, then destroys it.
 */
using UnityEngine;

public class SnowMan : MonoBehaviour {
  public GameObject smoke;
  public float melt_time = 1.5f;
  private float timer = 0f;
  private Vector3 start_scale;

  void Update() {
    if (timer == 0f) {
      start_scale = transform.localScale;
      smoke.SetActive(true);
    }
    timer += Time.deltaTime;
    float k = 1f - Mathf.Clamp01(timer / melt_time);
    // Halfway through the melt, the height is at 50% and the width at about 71%.
    transform.localScale = new Vector3(start_scale.x * Mathf.Sqrt(k), start_scale.y * k, start_scale.z * Mathf.Sqrt(k));
    if (k <= 0f) {
      Destroy(gameObject);
    }
  }
}
