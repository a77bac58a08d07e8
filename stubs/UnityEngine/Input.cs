// Stand-in of the Unity engine: Input (one finger, keys, accelerometer), fed by the host between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

  public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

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
    public float radius { get; set; }
    public float radiusVariance { get; set; }
    public float altitudeAngle { get; set; }
    public float azimuthAngle { get; set; }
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
    public static bool simulateMouseWithTouches { get; set; } = true;
    public static bool touchSupported { get { return true; } }
    public static bool mousePresent { get { return false; } }
    public static string inputString { get { return string.Empty; } }
    public static bool compensateSensors { get; set; } = true;

    #region Host API
    public static void TouchBegin(Vector2 screen_pos) { touch_events.Add((TouchEvent.Begin, screen_pos)); }
    public static void TouchMove(Vector2 screen_pos) { touch_events.Add((TouchEvent.Move, screen_pos)); }
    public static void TouchEnd() { touch_events.Add((TouchEvent.End, Vector2.zero)); }

    // GetKeyDown (and GetKey) true during the next frame, GetKeyUp the frame after.
    public static void PressKey(KeyCode k) { key_ops.Add(new KeyOp { key = k, press = true }); }

    // The key goes down on the next frame and stays held until released the same way.
    public static void HoldKey(KeyCode k, bool is_held) { key_ops.Add(new KeyOp { key = k, held = is_held }); }
    #endregion

    #region Touches
    public static int touchCount { get { return touching ? 1 : 0; } }

    public static Touch[] touches { get { return touching ? new[] { touch } : new Touch[0]; } }

    public static Touch GetTouch(int index) {
      if (!touching || index != 0) throw new ArgumentException("Index out of bounds.");
      return touch;
    }

    public static Vector3 mousePosition { get { return new Vector3(last_position.x, last_position.y, 0f); } }
    public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }

    public static bool GetMouseButton(int button) { return button == 0 && touching && touch.phase != TouchPhase.Ended; }
    public static bool GetMouseButtonDown(int button) { return button == 0 && touching && touch.phase == TouchPhase.Began; }
    public static bool GetMouseButtonUp(int button) { return button == 0 && touching && touch.phase == TouchPhase.Ended; }
    #endregion

    #region Keys
    public static bool GetKey(KeyCode key) { return held.Contains(key) || (key == KeyCode.Mouse0 && GetMouseButton(0)); }
    public static bool GetKeyDown(KeyCode key) { return down.Contains(key) || (key == KeyCode.Mouse0 && GetMouseButtonDown(0)); }
    public static bool GetKeyUp(KeyCode key) { return up.Contains(key) || (key == KeyCode.Mouse0 && GetMouseButtonUp(0)); }
    public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
    public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
    public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

    public static bool anyKey { get { return held.Count > 0 || GetMouseButton(0); } }
    public static bool anyKeyDown { get { return down.Count > 0 || GetMouseButtonDown(0); } }

    // Unity's key names: "a", "1", "space", "left shift", "up", "joystick button 0", "[1]"...
    static KeyCode KeyFromName(string name) {
      string n = (name ?? string.Empty).Trim().ToLowerInvariant();
      if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
      if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
      if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9') return KeyCode.Keypad0 + (n[1] - '0');
      switch (n) {
        case "up": return KeyCode.UpArrow;
        case "down": return KeyCode.DownArrow;
        case "left": return KeyCode.LeftArrow;
        case "right": return KeyCode.RightArrow;
        case "enter": return KeyCode.KeypadEnter;
        case "left ctrl": return KeyCode.LeftControl;
        case "right ctrl": return KeyCode.RightControl;
        case "left cmd": return KeyCode.LeftCommand;
        case "right cmd": return KeyCode.RightCommand;
      }
      if (Enum.TryParse(n.Replace(" ", string.Empty), true, out KeyCode k)) return k;
      return KeyCode.None;
    }
    #endregion

    #region Axes and buttons
    static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]> {
      { "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0, KeyCode.JoystickButton0 } },
      { "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1, KeyCode.JoystickButton1 } },
      { "Fire3", new[] { KeyCode.LeftShift, KeyCode.Mouse2, KeyCode.JoystickButton2 } },
      { "Jump", new[] { KeyCode.Space, KeyCode.JoystickButton3 } },
      { "Submit", new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.JoystickButton0 } },
      { "Cancel", new[] { KeyCode.Escape, KeyCode.JoystickButton1 } },
    };

    public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

    public static float GetAxisRaw(string axisName) {
      switch (axisName) {
        case "Horizontal": return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
        case "Vertical": return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
        case "Mouse X": return touching ? touch.deltaPosition.x * 0.1f : 0f;
        case "Mouse Y": return touching ? touch.deltaPosition.y * 0.1f : 0f;
      }
      return GetButton(axisName) ? 1f : 0f;
    }

    static float Pair(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

    public static bool GetButton(string buttonName) { return AnyButtonKey(buttonName, GetKey); }
    public static bool GetButtonDown(string buttonName) { return AnyButtonKey(buttonName, GetKeyDown); }
    public static bool GetButtonUp(string buttonName) { return AnyButtonKey(buttonName, GetKeyUp); }

    static bool AnyButtonKey(string buttonName, Func<KeyCode, bool> test) {
      if (!buttons.TryGetValue(buttonName ?? string.Empty, out KeyCode[] keys)) return false;
      foreach (KeyCode k in keys) {
        if (test(k)) return true;
      }
      return false;
    }

    public static void ResetInputAxes() {
      held.Clear();
      down.Clear();
      up.Clear();
    }
    #endregion

    // Start of a frame: apply what the host queued since the last one.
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
