// Stand-in of the Unity engine: Vector2.
using System;
using System.Globalization;

namespace UnityEngine {
  /// <summary>
  /// Only subtraction and division by a float are defined here; Unity's Vector2 also has addition,
  /// multiplication and static helpers such as Lerp and Dot.
  /// </summary>
  public struct Vector2 : IEquatable<Vector2> {
    public const float kEpsilon = 1E-05f;
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 zero { get { return new Vector2(0f, 0f); } }
    public static Vector2 one { get { return new Vector2(1f, 1f); } }

    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
    public float sqrMagnitude { get { return x * x + y * y; } }
    public Vector2 normalized { get { Vector2 v = this; v.Normalize(); return v; } }

    public void Normalize() { float mag = magnitude; this = mag > kEpsilon ? this / mag : zero; }

    public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }

    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
    public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

    public bool Equals(Vector2 other) { return x == other.x && y == other.y; }
    public override bool Equals(object other) { return other is Vector2 v && Equals(v); }
    public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
    public override string ToString() { return ToString("F1"); }
    public string ToString(string format) {
      CultureInfo c = CultureInfo.InvariantCulture;
      return "(" + x.ToString(format, c) + ", " + y.ToString(format, c) + ")";
    }
  }
}
