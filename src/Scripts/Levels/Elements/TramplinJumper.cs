/*
 * Activate bumps the jumper up by jump_height over a tenth of a second, then lowers it back over
 * half a second.
 */
using System.Collections;
using UnityEngine;

public class TramplinJumper : MonoBehaviour {
  public Transform expl_pivot_1;
  public Transform expl_pivot_2;
  public Transform jumper;
  public float jump_height = 0.6f;

  public void Activate() {
    StartCoroutine(Jump());
  }

  private IEnumerator Jump() {
    Vector3 start_pos = jumper.localPosition;
    float _time = 0f;
    // _time can end this loop above 1; Clamp01 keeps the offset at jump_height until the fall
    // brings it back under 1.
    while (_time < 1f) {
      _time += Time.deltaTime * 10f;
      jumper.localPosition = start_pos + Vector3.up * jump_height * Mathf.Clamp01(_time);
      yield return null;
    }
    while (_time > 0f) {
      _time -= Time.deltaTime * 2f;
      jumper.localPosition = start_pos + Vector3.up * jump_height * Mathf.Clamp01(_time);
      yield return null;
    }
  }
}
