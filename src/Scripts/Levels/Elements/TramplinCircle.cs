/*
 * Activate switches every object in objects_on on and every object in objects_off off.
 */
using UnityEngine;

public class TramplinCircle : MonoBehaviour {
  public GameObject[] objects_on;
  public GameObject[] objects_off;

  public void Activate() {
    foreach (GameObject go in objects_on) {
      go.SetActive(true);
    }
    foreach (GameObject go in objects_off) {
      go.SetActive(false);
    }
  }
}
