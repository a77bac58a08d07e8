/*
 * Animates the coins label in two ways: Anim() pops its scale, while Anim(value) shows -value,
 * floats it up, fades it out and then hides the object. Both restore the view captured on first
 * use before starting.
 */
using UnityEngine;

public class CoinsGUI : MonoBehaviour {
  public TextMesh tm;
  public float anim_duration = 0.3f;
  public float decrease_duration = 1.2f;
  public float decrease_rise = 0.6f;

  private Transform trans;
  private Vector3 start_scale;
  private Vector3 start_pos;
  private Color start_color;
  private bool is_anim;
  private bool is_decrease;
  private float anim_time;

  private void Begin(bool is_decrease) {
    // The start view is captured once, on the first animation, so later runs restore the same
    // values.
    if (trans == null) {
      trans = transform;
      start_scale = trans.localScale;
      start_pos = trans.localPosition;
      start_color = tm.color;
    }
    // Resetting first drops the offsets of an animation that is still running.
    ResetView();
    this.is_decrease = is_decrease;
    is_anim = true;
    anim_time = 0f;
  }

  //pop of the label after its value changed
  public void Anim() {
    Begin(false);
  }

  //the spent amount floats up from the label and fades out
  public void Anim(int value) {
    Begin(true);
    tm.text = "-" + value;
    gameObject.SetActive(true);
  }

  private void ResetView() {
    trans.localScale = start_scale;
    trans.localPosition = start_pos;
    tm.color = start_color;
  }

  void Update() {
    if (!is_anim) {
      return;
    }
    anim_time += Time.deltaTime;

    if (is_decrease) {
      float t = Mathf.Clamp01(anim_time / decrease_duration);
      trans.localPosition = start_pos + Vector3.up * (decrease_rise * t);
      Color c = start_color;
      // Alpha falls linearly; for example, it is halved at t = 0.5.
      c.a = start_color.a * (1f - t);
      tm.color = c;
      if (t >= 1f) {
        is_anim = false;
        ResetView();
        gameObject.SetActive(false);
      }
    } else {
      float t = Mathf.Clamp01(anim_time / anim_duration);
      // Scale peaks at 1.3 halfway, where the sine of pi/2 is 1, and returns to 1; z is left
      // alone.
      float k = 1f + 0.3f * Mathf.Sin(t * Mathf.PI);
      trans.localScale = new Vector3(start_scale.x * k, start_scale.y * k, start_scale.z);
      if (t >= 1f) {
        is_anim = false;
        trans.localScale = start_scale;
      }
    }
  }
}
