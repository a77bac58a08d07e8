/*
 * When is_anim is set, tilts the tramplin from its start angles to start plus fall_angles, then
 * stops.
 */
using UnityEngine;

public class TramplinBarrel : MonoBehaviour {
  public GameObject barrel;
  public Transform tramplin;
  public Vector3 fall_angles = new Vector3(20f, 0f, 0f);
  public float anim_speed = 2f;
  public bool is_anim = false;
  private Vector3 start_angles;
  private float anim_value = 0f;

  void Start() {
    start_angles = tramplin.localEulerAngles;
  }

  void Update() {
    if (!is_anim) return;
    anim_value = Mathf.MoveTowards(anim_value, 1f, anim_speed * Time.deltaTime);
    // The squared value eases in: halfway through, only a quarter of fall_angles is added.
    tramplin.localEulerAngles = start_angles + fall_angles * (anim_value * anim_value);
    if (anim_value >= 1f) {
      is_anim = false;
    }
  }
}
