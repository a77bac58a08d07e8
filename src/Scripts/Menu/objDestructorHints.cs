/*
 * A floating hint text that pops up and, when it has a speed, drifts from the car and fades out.
 * Animate restarts it from zero scale. Update advances it every frame until show_time, then
 * restores the starting scale and color and hides the object.
 */
using UnityEngine;

public class objDestructorHints : MonoBehaviour {
  public TextMesh tm;
  public float scale_damage = 1f;
  public float speed_damage;
  public Vector3 vector_damage;
  public float show_time = 1.2f;
  public float pop_time = 0.2f;

  private Transform trans;
  private Vector3 start_scale;
  private Color start_color;
  private bool is_animating;
  private float anim_time;

  void Awake() {
    Init();
    if (!is_animating) {
      gameObject.SetActive(false);
    }
  }

  private void Init() {
    // Runs only once, so the scale and color saved first are kept, and Animate also works on an
    // object that has not woken yet.
    if (trans != null) {
      return;
    }
    trans = transform;
    start_scale = trans.localScale;
    start_color = tm.color;
  }

  //shows the hint from the start of its animation; it hides itself at the end
  public void Animate() {
    Init();
    is_animating = true;
    anim_time = 0f;
    tm.color = start_color;
    trans.localScale = Vector3.zero;
    if (speed_damage > 0f) {
      Transform pivot = CarController.I.damage_label_pivot != null ? CarController.I.damage_label_pivot : CarController.I.transform;
      trans.position = pivot.position;
    }
    gameObject.SetActive(true);
  }

  void Update() {
    if (!is_animating) {
      return;
    }
    anim_time += Time.deltaTime;

    // For pop_time the scale rises along a sine to 1.2, then eases back to 1 over another
    // pop_time. With a pop_time of 0.2, at 0.1 s it is about 0.85.
    float k = anim_time < pop_time ? Mathf.Sin(anim_time / pop_time * Mathf.PI * 0.5f) * 1.2f : Mathf.Lerp(1.2f, 1f, (anim_time - pop_time) / pop_time);
    trans.localScale = start_scale * (scale_damage * k);

    if (speed_damage > 0f) {
      trans.position += vector_damage * (speed_damage * Time.deltaTime);
      Color c = start_color;
      // Alpha stays full for the first half of show_time, then falls linearly to zero at its end.
      c.a = start_color.a * Mathf.Clamp01((show_time - anim_time) / (show_time * 0.5f));
      tm.color = c;
    }

    if (anim_time >= show_time) {
      is_animating = false;
      trans.localScale = start_scale;
      tm.color = start_color;
      gameObject.SetActive(false);
    }
  }
}
