/*
 * A data-only component: public serialized fields with defaults and no methods, so it does nothing
 * by itself.
 */
using UnityEngine;

public class DynamicAccessor : MonoBehaviour {
  public ObjectPullType obj_type = ObjectPullType.None;
  public Vector3 obj_type_delta_pos;
  public Transform trans;
  public GameObject obj;
  public Rigidbody[] rigs;
  public float force = 1f;
  public GameObject destroy_additional_obj;
  public bool is_destroy_self = false;
  public bool is_can_revive = false;
}
