/*
 * Flies a sprite sideways in a loop. StartWitch picks a random wait and a random side, mirrors the
 * sprite and places it at that side's spawn point. Update then moves it at 7 units per second
 * until it passes the other spawn point, and starts again.
 */
using System.Collections;
using UnityEngine;

public class MoonWitch : MonoBehaviour {
  private int dir = 0;
  private int start_time = 999;
  private float timer;
  private Transform trans;
  private Vector3 spawn_pos_right = new Vector3(-0.43f, 0.97f, 0.5f);
  private Vector3 spawn_pos_left = new Vector3(0.055f, 1.13f, 0.5f);

  void Start () {
    trans = transform;
    StartWitch();
  }

  void StartWitch() {
    var scale = trans.localScale;
    timer = 0;
    // Integer Range excludes 7, so the wait is 3 to 6 seconds.
    start_time = Random.Range(3, 7);
    var side_roll = Random.Range(0, 100);
    if(side_roll < 50) {
      dir = -1;
      scale.x = Mathf.Abs(scale.x);
      trans.localPosition = spawn_pos_right;
    } else {
      dir = 1;
      scale.x = -Mathf.Abs(scale.x);
      trans.localPosition = spawn_pos_left;
    }
    trans.localScale = scale;
  }

  void Update () {
    // Timer is reset only in StartWitch, so the flight keeps going until the end point is passed.
    if(timer > start_time) {
      if (dir == -1 && trans.localPosition.x < spawn_pos_left.x ||
          dir == 1 && trans.localPosition.x > spawn_pos_right.x) {
        trans.Translate(trans.right * 7 * dir * Time.deltaTime, Space.World);
      } else {
        StartWitch();
      }
    }
    timer += Time.deltaTime;
  }
}
