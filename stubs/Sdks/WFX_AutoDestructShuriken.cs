// Stand-in of War FX's WFX_AutoDestructShuriken: plays its particle system and hides its object once the particles are gone.
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour {
  public Transform trans { get { return transform; } }

  void OnEnable() {
    StartCoroutine("CheckIfAlive");
  }

  public void PlayParticle() {
    gameObject.SetActive(true);
    GetComponent<ParticleSystem>().Play(true);
  }

  IEnumerator CheckIfAlive() {
    ParticleSystem ps = GetComponent<ParticleSystem>();
    while (true) {
      yield return new WaitForSeconds(0.5f);
      if (!ps.IsAlive(true)) {
        gameObject.SetActive(false);
        break;
      }
    }
  }
}
