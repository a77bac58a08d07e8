using UnityEngine;

public class DonateItem : MonoBehaviour {
  public string id;

  //a bought one-time pack: no longer clickable, greyed out
  public void DisableItem() {
    GetComponent<Collider>().enabled = false;
    Renderer ren = GetComponent<Renderer>();
    if (ren != null) {
      ren.material.color = Color.grey;
    }
  }
}
