// Stand-in of the Unity engine: Quaternion (Euler order Z, then X, then Y; angles in degrees).
using System;
using System.Globalization;

namespace UnityEngine {
  public struct Quaternion : IEquatable<Quaternion> {
    public const float kEpsilon = 1E-06f;
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

    public Vector3 eulerAngles {
      get { return ToEuler(this); }
      set { this = Euler(value); }
    }

    public static Quaternion Normalize(Quaternion q) {
      float mag = (float)Math.Sqrt(Dot(q, q));
      if (mag < Mathf.Epsilon) return identity;
      return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
    }
    public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
    public static Quaternion Inverse(Quaternion q) {
      float n = Dot(q, q);
      if (n < Mathf.Epsilon) return identity;
      return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
    }

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
      Vector3 n = axis.normalized;
      if (n.sqrMagnitude < 0.5f) return identity;
      float half = angle * Mathf.Deg2Rad * 0.5f;
      float s = (float)Math.Sin(half);
      return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
    }
    public static Quaternion Euler(float x, float y, float z) {
      return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    }
    public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

    static Vector3 ToEuler(Quaternion q) {
      q = Normalize(q);
      float m02 = 2f * (q.x * q.z + q.w * q.y), m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
      float m10 = 2f * (q.x * q.y + q.w * q.z), m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
      float m12 = 2f * (q.y * q.z - q.w * q.x);
      float m00 = 1f - 2f * (q.y * q.y + q.z * q.z), m20 = 2f * (q.x * q.z - q.w * q.y);
      float ex, ey, ez;
      if (Math.Abs(m12) < 0.99999f) {
        ex = (float)Math.Asin(-m12);
        ey = (float)Math.Atan2(m02, m22);
        ez = (float)Math.Atan2(m10, m11);
      } else {
        ex = m12 < 0f ? Mathf.PI * 0.5f : -Mathf.PI * 0.5f;
        ey = (float)Math.Atan2(-m20, m00);
        ez = 0f;
      }
      return new Vector3(Wrap360(ex * Mathf.Rad2Deg), Wrap360(ey * Mathf.Rad2Deg), Wrap360(ez * Mathf.Rad2Deg));
    }
    static float Wrap360(float a) {
      a %= 360f;
      if (a < 0f) a += 360f;
      return a >= 360f ? 0f : a + 0f;
    }

    internal static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f) {
      float trace = r.x + u.y + f.z;
      Quaternion q;
      if (trace > 0f) {
        float s = (float)Math.Sqrt(trace + 1f) * 2f;
        q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
      } else if (r.x > u.y && r.x > f.z) {
        float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
        q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
      } else if (u.y > f.z) {
        float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
        q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
      } else {
        float s = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
        q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
      }
      return Normalize(q);
    }
    public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
      Vector3 f = forward.normalized;
      // A zero forward vector silently gives identity here. Unity returns identity too, but also
      // logs that the look rotation viewing vector is zero.
      if (f.sqrMagnitude < 0.5f) return identity;
      Vector3 r = Vector3.Cross(upwards, f);
      if (r.sqrMagnitude < 1E-10f) return FromToRotation(Vector3.forward, f);
      r.Normalize();
      Vector3 u = Vector3.Cross(f, r);
      return FromAxes(r, u, f);
    }
    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
      Vector3 a = fromDirection.normalized, b = toDirection.normalized;
      if (a.sqrMagnitude < 0.5f || b.sqrMagnitude < 0.5f) return identity;
      float d = Vector3.Dot(a, b);
      if (d > 1f - 1E-6f) return identity;
      if (d < -1f + 1E-6f) {
        Vector3 axis = Vector3.Cross(Vector3.right, a);
        if (axis.sqrMagnitude < 1E-6f) axis = Vector3.Cross(Vector3.up, a);
        return AngleAxis(180f, axis);
      }
      Vector3 c = Vector3.Cross(a, b);
      return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
    }

    public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t) {
      if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
      return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
    }
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return SlerpUnclamped(a, b, Mathf.Clamp01(t)); }
    public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
      a = Normalize(a); b = Normalize(b);
      float cos = Dot(a, b);
      if (cos < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); cos = -cos; }
      if (cos > 0.9995f) return LerpUnclamped(a, b, t);
      float theta = (float)Math.Acos(cos);
      float sin = (float)Math.Sin(theta);
      float wa = (float)Math.Sin((1f - t) * theta) / sin, wb = (float)Math.Sin(t * theta) / sin;
      return Normalize(new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
    }

    public static Quaternion operator *(Quaternion l, Quaternion r) {
      return new Quaternion(
        l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
        l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
        l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
        l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
    }
    public static Vector3 operator *(Quaternion q, Vector3 v) {
      float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
      float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
      float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
      return new Vector3(
        (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
        (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
        (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
    }
    public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 1f - kEpsilon; }
    public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

    public bool Equals(Quaternion other) { return x == other.x && y == other.y && z == other.z && w == other.w; }
    public override bool Equals(object other) { return other is Quaternion q && Equals(q); }
    public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
    public override string ToString() {
      CultureInfo c = CultureInfo.InvariantCulture;
      return "(" + x.ToString("F1", c) + ", " + y.ToString("F1", c) + ", " + z.ToString("F1", c) + ", " + w.ToString("F1", c) + ")";
    }
  }
}
