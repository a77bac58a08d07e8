/*
 * Finish point of a level: slides its doors between their start positions and start plus
 * doors_open_offset when OpenDoors or CloseDoors sets the target, and TankFire shows a big
 * explosion with sound and vibration at tank_fire_pivot.
 */
using UnityEngine;

public class Finish : MonoBehaviour {
  public FinishType type;
  public GameObject obj_for_activate;

  public Transform[] doors;
  public Vector3 doors_open_offset = new Vector3(0f, 3f, 0f);
  public float doors_speed = 1.5f;
  public Transform tank_fire_pivot;

  private Vector3[] doors_closed_pos;
  private float doors_value = 0f;
  private float doors_target = 0f;

  void Start() {
    doors_closed_pos = new Vector3[doors.Length];
    for (int i = 0; i < doors.Length; i++) {
      doors_closed_pos[i] = doors[i].localPosition;
    }
  }

  void Update() {
    // Nothing to do once the doors have reached the target; MoveTowards lands exactly on it, so
    // the equality test holds.
    if (doors_value == doors_target) return;
    doors_value = Mathf.MoveTowards(doors_value, doors_target, doors_speed * Time.deltaTime);
    for (int i = 0; i < doors.Length; i++) {
      doors[i].localPosition = doors_closed_pos[i] + doors_open_offset * doors_value;
    }
  }

  public void OpenDoors() {
    doors_target = 1f;
  }

  public void CloseDoors() {
    doors_target = 0f;
  }

  public void TankFire() {
    CarController.I.ShowExplosion(ObjectPullType.Expl_Fast_Big, tank_fire_pivot.position, tank_fire_pivot.rotation);
    SoundScript.PlaySound(SoundScript.Explosion);
    CarController.I.VibroExplosion();
  }
}
