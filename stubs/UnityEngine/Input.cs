// Stand-in of the Unity engine: Input (one finger, keys, accelerometer), fed by the host between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

  public struct Touch {
    public Vector2 position { get; set; }
    public float deltaTime { get; set; }
    public TouchPhase phase { get; set; }
  }

  public static class Input {
    enum TouchEvent { Begin, End }

    static readonly List<(TouchEvent kind, Vector2 pos)> touch_events = new List<(TouchEvent, Vector2)>();
    static readonly List<KeyCode> pending_keys = new List<KeyCode>();
    static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
    static bool touching;
    static Touch touch;

    public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

    #region Host API
    public static void TouchBegin(Vector2 screen_pos) { touch_events.Add((TouchEvent.Begin, screen_pos)); }
    public static void TouchEnd() { touch_events.Add((TouchEvent.End, Vector2.zero)); }

    public static void PressKey(KeyCode k) { pending_keys.Add(k); }
    #endregion

    #region Touches
    public static int touchCount { get { return touching ? 1 : 0; } }

    public static Touch[] touches { get { return touching ? new[] { touch } : new Touch[0]; } }

    public static Touch GetTouch(int index) {
      if (!touching || index != 0) throw new ArgumentException("Index out of bounds.");
      return touch;
    }

    public static bool GetMouseButton(int button) { return button == 0 && touching && touch.phase != TouchPhase.Ended; }
    public static bool GetMouseButtonDown(int button) { return button == 0 && touching && touch.phase == TouchPhase.Began; }
    #endregion

    #region Keys
    /// <summary>
    /// A key passed to PressKey counts as held only in the frame after the next BeginFrame, because
    /// the following BeginFrame clears it. Unity's GetKey stays true for every frame the key is
    /// physically held.
    /// </summary>
    public static bool GetKey(KeyCode key) { return down.Contains(key) || (key == KeyCode.Mouse0 && GetMouseButton(0)); }
    public static bool GetKeyDown(KeyCode key) { return down.Contains(key) || (key == KeyCode.Mouse0 && GetMouseButtonDown(0)); }

    public static bool anyKey { get { return down.Count > 0 || GetMouseButton(0); } }
    #endregion

    internal static void BeginFrame() {
      down.Clear();
      down.UnionWith(pending_keys);
      pending_keys.Clear();

      if (touching && touch.phase == TouchPhase.Ended) touching = false;
      if (touch_events.Count == 0) {
        if (touching) touch.phase = TouchPhase.Stationary;
        return;
      }
      var ev = touch_events[0];
      touch_events.RemoveAt(0);
      if (ev.kind == TouchEvent.Begin) {
        touching = true;
        touch = new Touch { position = ev.pos, phase = TouchPhase.Began };
      } else if (touching) {
        touch.phase = TouchPhase.Ended;
      }
      touch.deltaTime = Time.unscaledDeltaTime;
    }

    internal static void ResetAll() {
      touch_events.Clear();
      pending_keys.Clear();
      down.Clear();
      touching = false;
      touch = new Touch();
      acceleration = new Vector3(0f, 0f, -1f);
    }
  }
}
