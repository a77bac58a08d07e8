/*
 * On Awake counts the active scene objects tagged zombie into the static count_all_zombies.
 */
using UnityEngine;

public class EndlessLevel : MonoBehaviour {
  public static int count_all_zombies = 0;

  void Awake() {
    count_all_zombies = GameObject.FindGameObjectsWithTag("zombie").Length;
  }
}
