/*
 * StartCrush plays a wood sound, frees every part to physics and blows the parts apart from a
 * point one unit below the object.
 */
using UnityEngine;

public class Tramplin : MonoBehaviour {
  public Rigidbody[] parts;
  public float force = 300f;

  public void StartCrush() {
    SoundScript.PlaySound(SoundScript.WoodBox);
    Vector3 pos = transform.position;
    foreach (Rigidbody part in parts) {
      part.isKinematic = false;
      part.AddExplosionForce(force, pos - Vector3.up, 10f);
    }
  }
}
