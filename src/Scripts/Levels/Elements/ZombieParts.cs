/*
 * On Start throws every child rigidbody toward +x (the camera side) or forward along the road,
 * with random spread and spin, at double force for a boss; with isTimerDestroy the object is
 * destroyed after destroy_time seconds.
 */
using UnityEngine;

public class ZombieParts : MonoBehaviour {
  public bool isExplosionBoss = false;
  public bool isExplosionToCamera = false;
  public bool isTimerDestroy = false;
  public float force = 6f;
  public float destroy_time = 5f;
  private float timer = 0f;

  void Start() {
    float _force = isExplosionBoss ? force * 2f : force;
    foreach (Rigidbody rig in GetComponentsInChildren<Rigidbody>()) {
      // части летят в камеру (она сбоку от дороги) или вперёд по ходу машины
      Vector3 dir = isExplosionToCamera ? Vector3.right * 2f + Vector3.up : Vector3.forward + Vector3.up;
      // A random offset of up to 0.5 scatters the parts around the main direction.
      dir += Random.insideUnitSphere * 0.5f;
      rig.AddForce(dir.normalized * _force, ForceMode.VelocityChange);
      rig.AddTorque(Random.insideUnitSphere * _force, ForceMode.VelocityChange);
    }
  }

  void Update() {
    if (!isTimerDestroy) return;
    timer += Time.deltaTime;
    if (timer > destroy_time) {
      Destroy(gameObject);
    }
  }
}
