using UnityEngine;

//on the about window, disabled until the logo is tapped 25 times
public class AboutEasterEgg : MonoBehaviour {
  public GameObject egg;

  void OnEnable() {
    egg.SetActive(true);
  }

  void OnDisable() {
    egg.SetActive(false);
  }
}
