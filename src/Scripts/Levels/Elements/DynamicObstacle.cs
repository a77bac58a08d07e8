/*
 * Makes a physics object kill zombies and destroy barrels that it touches through a trigger or a
 * collision. It only does so while its own speed is at least min_kill_speed.
 */
using UnityEngine;

public class DynamicObstacle : MonoBehaviour {
  public float min_kill_speed = 2f;
  private Rigidbody rig;

  void Awake() {
    rig = GetComponent<Rigidbody>();
  }

  void OnTriggerEnter(Collider other) {
    Hit(other.gameObject, other.transform);
  }

  void OnCollisionEnter(Collision collision) {
    Hit(collision.gameObject, collision.transform);
  }

  private void Hit(GameObject obj, Transform tr) {
    // A slower contact, such as 1.5 against the default 2, does nothing; other tags are ignored.
    if (rig.velocity.magnitude < min_kill_speed) return;
    switch (obj.tag) {
    case "zombie":
      CarController.I.KillZombie(DamageType.DynamicObject, obj);
      break;
    case "barrel":
    case "barrel_throw":
    case "barrel_big":
    case "barrel_with_corpses":
      CarController.I.KillBarrel(DamageType.DynamicObject, obj, tr);
      break;
    }
  }
}
