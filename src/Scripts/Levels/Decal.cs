/*
 * Replaces the renderer's material with materialnew as soon as the object wakes.
 */
using UnityEngine;

public class Decal : MonoBehaviour {
  public Material materialnew;

  void Awake() {
    GetComponent<Renderer>().material = materialnew;
  }
}
