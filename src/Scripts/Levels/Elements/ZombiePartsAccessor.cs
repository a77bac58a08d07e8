/*
 * Plain set of inspector references linking a zombie model to its Zombie and parts data.
 */
using UnityEngine;

public class ZombiePartsAccessor : MonoBehaviour {
  public Zombie zombie;
  public GameObject root_obj;
  public ZombieTypeParts parts_type;
  public Transform parts_spawn_pivot;
  public Vector3 blood_delta_pos;
  public GameObject barrel_fire;
}
