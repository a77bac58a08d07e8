using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The player's hands: taps, holds, keys, tilt and time, passed to the game through the engine's touch and raycast.
public static class Player {
  public const float frame = 1f / 30f;
  static WindowGUI last_window;
  static WindowGUI last_child;

  public static void Wait(float seconds) {
    for (float t = 0f; t < seconds; t += frame) {
      Frame();
    }
  }

  public static void Frame() {
    Engine.Frame(frame);
    if (WindowGUI.current != last_window || WindowGUI.current_child != last_child) {
      last_window = WindowGUI.current;
      last_child = WindowGUI.current_child;
      Console.WriteLine("[window] " + (last_window != null ? last_window.name : "none") + (last_child != null ? " + " + last_child.name : string.Empty));
    }
  }

  // A button by name or by path ("level_2/lvl_1"), visible on the screen now.
  public static Collider Find(string path) {
    var parts = path.Split('/');
    foreach (var col in UnityEngine.Object.FindObjectsOfType<Collider>()) {
      if (!col.enabled || col.gameObject.name != parts[parts.Length - 1]) {
        continue;
      }
      var tr = col.transform.parent;
      bool match = true;
      for (int i = parts.Length - 2; i >= 0 && match; i--, tr = tr != null ? tr.parent : null) {
        match = tr != null && tr.name == parts[i];
      }
      if (match && OnScreen(col)) {
        return col;
      }
    }
    return null;
  }

  // Where the player sees the collider, through the menu camera.
  static Vector3 ScreenPoint(Collider col) {
    Camera cam = Menu.I != null ? Menu.I.cam_menu : Camera.main;
    return cam.WorldToScreenPoint(col.bounds.center);
  }

  static bool OnScreen(Collider col) {
    Vector3 p = ScreenPoint(col);
    return p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height;
  }

  public static bool Tap(string path) {
    return Hold(path, 0f);
  }

  public static bool Hold(string path, float seconds) {
    var col = Find(path);
    if (col == null) {
      Console.WriteLine("[host] " + path + " is not on screen");
      return false;
    }
    Vector3 p = ScreenPoint(col);
    Input.TouchBegin(new Vector2(p.x, p.y));
    Frame();
    Wait(seconds);
    Input.TouchEnd();
    Frame();
    Wait(0.2f);
    return true;
  }

  // The player leaves the game for another app (true) or comes back to it (false).
  public static void Background(bool is_background) {
    Engine.SendApplicationPause(is_background);
  }

  public static void Key(KeyCode key) {
    Input.PressKey(key);
    Frame();
    Wait(0.2f);
  }

  public static void Tilt(float x) {
    Input.acceleration = new Vector3(x, Input.acceleration.y, Input.acceleration.z);
  }

  // The open windows and the texts on them.
  public static string Show() {
    var lines = new List<string>();
    foreach (var w in UnityEngine.Object.FindObjectsOfType<WindowGUI>()) {
      lines.Add("== " + w.name + (w == WindowGUI.current ? " (current)" : string.Empty));
      foreach (var tm in w.GetComponentsInChildren<TextMesh>()) {
        if (!string.IsNullOrEmpty(tm.text)) {
          lines.Add("  " + tm.name + ": " + tm.text.Replace("\n", " "));
        }
      }
      var buttons = w.GetComponentsInChildren<Collider>().Where(c => c.gameObject.layer == Boot.button_layer).Select(c => c.name).Distinct();
      lines.Add("  buttons: " + string.Join(" ", buttons));
    }
    return string.Join("\n", lines);
  }
}
