/*
 * Shatters the crystal when StartDestroy is called: plays its sound, turns off its collider, hides
 * the whole mesh, and throws the pieces out with an explosion force of radius 5. The object is
 * destroyed once destroy_time seconds have passed.
 */
using UnityEngine;

public class IceCrystal : MonoBehaviour {
  public static Transform last_crystal = null;
  public GameObject whole;
  public Rigidbody[] pieces;
  public float force = 300f;
  public float destroy_time = 3f;
  private bool is_destroying = false;
  private float timer = 0f;

  public void StartDestroy() {
    is_destroying = true;
    SoundScript.PlaySound(SoundScript.IceCrystal);
    // With the collider off, later contacts cannot set off the shattering a second time.
    GetComponent<Collider>().enabled = false;
    whole.SetActive(false);
    Vector3 pos = transform.position;
    foreach (Rigidbody piece in pieces) {
      piece.gameObject.SetActive(true);
      piece.isKinematic = false;
      piece.AddExplosionForce(force, pos, 5f);
    }
  }

  void Update() {
    if (!is_destroying) return;
    timer += Time.deltaTime;
    if (timer > destroy_time) {
      Destroy(gameObject);
    }
  }
}
