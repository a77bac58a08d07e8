// Stand-in of the Unity engine: Color (floats 0..1) and Color32 (bytes).
using System;
using System.Globalization;

namespace UnityEngine {
  public struct Color : IEquatable<Color> {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
    public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
    public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

    public static Color Lerp(Color a, Color b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
    public static Color LerpUnclamped(Color a, Color b, float t) {
      return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
    public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }

    /// <summary>
    /// Exact per-channel test, as in Unity's Equals; Unity's == operator, which allows tiny
    /// differences, is not defined here.
    /// </summary>
    public bool Equals(Color other) { return r == other.r && g == other.g && b == other.b && a == other.a; }
    public override bool Equals(object other) { return other is Color c && Equals(c); }
    public override int GetHashCode() { return ((Vector4)this).GetHashCode(); }
    public override string ToString() {
      CultureInfo c = CultureInfo.InvariantCulture;
      return "RGBA(" + r.ToString("F3", c) + ", " + g.ToString("F3", c) + ", " + b.ToString("F3", c) + ", " + a.ToString("F3", c) + ")";
    }
  }

  public struct Color32 {
    public byte r, g, b, a;

    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
  }
}
