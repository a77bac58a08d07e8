// Stand-in of the Unity engine: Input (one finger, keys, accelerometer), fed by the host between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

  public enum TouchType { Direct = 0 }

  public struct Touch {
    public int fingerId { get; set; }
    public Vector2 position { get; set; }
    public Vector2 rawPosition { get; set; }
    public Vector2 deltaPosition { get; set; }
    public float deltaTime { get; set; }
    public int tapCount { get; set; }
    public TouchPhase phase { get; set; }
    public float pressure { get; set; }
    public float maximumPossiblePressure { get; set; }
    public TouchType type { get; set; }
  }

  public static class Input {
    enum TouchEvent { Begin, Move, End }

    sealed class KeyOp {
      public KeyCode key;
      public bool press;
      public bool held;
    }

    static readonly List<(TouchEvent kind, Vector2 pos)> touch_events = new List<(TouchEvent, Vector2)>();
    static readonly List<KeyOp> key_ops = new List<KeyOp>();
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
    static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
    static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
    static readonly List<KeyCode> release_next = new List<KeyCode>();
    static bool touching;
    static Touch touch;
    static Vector2 last_position;

    public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
    public static bool multiTouchEnabled { get; set; } = true;

    #region Host API
    public static void TouchBegin(Vector2 screen_pos) { touch_events.Add((TouchEvent.Begin, screen_pos)); }
    public static void TouchEnd() { touch_events.Add((TouchEvent.End, Vector2.zero)); }

    public static void PressKey(KeyCode k) { key_ops.Add(new KeyOp { key = k, press = true }); }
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
    public static bool GetKey(KeyCode key) { return held.Contains(key) || (key == KeyCode.Mouse0 && GetMouseButton(0)); }
    public static bool GetKeyDown(KeyCode key) { return down.Contains(key) || (key == KeyCode.Mouse0 && GetMouseButtonDown(0)); }

    public static bool anyKey { get { return held.Count > 0 || GetMouseButton(0); } }
    #endregion

    internal static void BeginFrame() {
      down.Clear();
      up.Clear();
      foreach (KeyCode k in release_next) {
        if (held.Remove(k)) up.Add(k);
      }
      release_next.Clear();
      foreach (KeyOp op in key_ops) {
        if (op.press || op.held) {
          if (held.Add(op.key)) down.Add(op.key);
          if (op.press) release_next.Add(op.key);
        } else if (held.Remove(op.key)) {
          up.Add(op.key);
        }
      }
      key_ops.Clear();

      if (touching && touch.phase == TouchPhase.Ended) touching = false;
      if (touch_events.Count == 0) {
        if (touching) {
          touch.phase = TouchPhase.Stationary;
          touch.deltaPosition = Vector2.zero;
        }
        return;
      }
      var ev = touch_events[0];
      touch_events.RemoveAt(0);
      while (ev.kind == TouchEvent.Move && touch_events.Count > 0 && touch_events[0].kind == TouchEvent.Move) {
        ev = touch_events[0];
        touch_events.RemoveAt(0);
      }
      if (ev.kind == TouchEvent.Begin || (ev.kind == TouchEvent.Move && !touching)) {
        touching = true;
        touch = new Touch {
          fingerId = 0, position = ev.pos, rawPosition = ev.pos, deltaPosition = Vector2.zero, tapCount = 1,
          phase = TouchPhase.Began, pressure = 1f, maximumPossiblePressure = 1f, type = TouchType.Direct
        };
      } else if (ev.kind == TouchEvent.Move) {
        touch.deltaPosition = ev.pos - touch.position;
        touch.position = ev.pos;
        touch.phase = TouchPhase.Moved;
      } else if (touching) {
        touch.deltaPosition = Vector2.zero;
        touch.phase = TouchPhase.Ended;
      }
      touch.deltaTime = Time.unscaledDeltaTime;
      if (touching) last_position = touch.position;
    }

    internal static void ResetAll() {
      touch_events.Clear();
      key_ops.Clear();
      held.Clear();
      down.Clear();
      up.Clear();
      release_next.Clear();
      touching = false;
      touch = new Touch();
      last_position = Vector2.zero;
      acceleration = new Vector3(0f, 0f, -1f);
      multiTouchEnabled = true;
    }
  }
}
