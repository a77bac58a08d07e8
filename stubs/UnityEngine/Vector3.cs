// Stand-in of the Unity engine: Vector3 (left-handed, Y up, Z forward).
using System;
using System.Globalization;

namespace UnityEngine {
  public struct Vector3 : IEquatable<Vector3> {
    public const float kEpsilon = 1E-05f;
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }

    public float this[int index] {
      get { switch (index) { case 0: return x; case 1: return y; case 2: return z; default: throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
      set { switch (index) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; default: throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
    }

    public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
    public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
    public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
    public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
    public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
    public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
    public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
    public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
    public static Vector3 positiveInfinity { get { return new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity); } }
    public static Vector3 negativeInfinity { get { return new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity); } }

    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
    public float sqrMagnitude { get { return x * x + y * y + z * z; } }
    public Vector3 normalized { get { return Normalize(this); } }

    public void Set(float new_x, float new_y, float new_z) { x = new_x; y = new_y; z = new_z; }
    public void Normalize() { this = Normalize(this); }
    public void Scale(Vector3 scale) { x *= scale.x; y *= scale.y; z *= scale.z; }

    public static Vector3 Normalize(Vector3 value) {
      float mag = value.magnitude;
      return mag > kEpsilon ? value / mag : zero;
    }
    public static float Magnitude(Vector3 v) { return v.magnitude; }
    public static float SqrMagnitude(Vector3 v) { return v.sqrMagnitude; }
    public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    public static Vector3 Cross(Vector3 a, Vector3 b) {
      return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }
    public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
    public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
    public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
    public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
      Vector3 d = target - current;
      float mag = d.magnitude;
      if (mag <= maxDistanceDelta || mag == 0f) return target;
      return current + d / mag * maxDistanceDelta;
    }
    public static float Angle(Vector3 from, Vector3 to) {
      float denom = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
      if (denom < 1E-15f) return 0f;
      return (float)Math.Acos(Mathf.Clamp(Dot(from, to) / denom, -1f, 1f)) * Mathf.Rad2Deg;
    }
    public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis) {
      float angle = Angle(from, to);
      return Dot(axis, Cross(from, to)) < 0f ? -angle : angle;
    }
    public static Vector3 Project(Vector3 vector, Vector3 onNormal) {
      float sqr = onNormal.sqrMagnitude;
      if (sqr < Mathf.Epsilon) return zero;
      return onNormal * (Dot(vector, onNormal) / sqr);
    }
    public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal) { return vector - Project(vector, planeNormal); }
    public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal) { return -2f * Dot(inNormal, inDirection) * inNormal + inDirection; }
    public static Vector3 ClampMagnitude(Vector3 vector, float maxLength) {
      return vector.sqrMagnitude > maxLength * maxLength ? vector.normalized * maxLength : vector;
    }
    public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
      t = Mathf.Clamp01(t);
      float ma = a.magnitude, mb = b.magnitude;
      if (ma < kEpsilon || mb < kEpsilon) return Lerp(a, b, t);
      Vector3 axis = Cross(a, b);
      if (axis.sqrMagnitude < 1E-12f) axis = Math.Abs(a.x / ma) < 0.9f ? Cross(a, right) : Cross(a, up);
      Quaternion q = Quaternion.AngleAxis(Angle(a, b) * t, axis);
      return q * (a / ma) * Mathf.LerpUnclamped(ma, mb, t);
    }
    public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
      float mc = current.magnitude, mt = target.magnitude;
      float angle = Angle(current, target) * Mathf.Deg2Rad;
      float mag = Mathf.MoveTowards(mc, mt, maxMagnitudeDelta);
      if (mc < kEpsilon || mt < kEpsilon || angle < 1E-6f) return MoveTowards(current, target, maxMagnitudeDelta);
      float step = Math.Min(angle, maxRadiansDelta) * Mathf.Rad2Deg;
      Vector3 axis = Cross(current, target);
      if (axis.sqrMagnitude < 1E-12f) axis = Cross(current, Math.Abs(current.x / mc) < 0.9f ? right : up);
      return Quaternion.AngleAxis(step, axis) * (current / mc) * mag;
    }
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
      return SmoothDamp(current, target, ref currentVelocity, smoothTime, Mathf.Infinity, Time.deltaTime);
    }
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed) {
      return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
    }
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
      smoothTime = Math.Max(0.0001f, smoothTime);
      float omega = 2f / smoothTime;
      float x = omega * deltaTime;
      float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
      Vector3 change = ClampMagnitude(current - target, maxSpeed * smoothTime);
      Vector3 original_to = target;
      target = current - change;
      Vector3 temp = (currentVelocity + omega * change) * deltaTime;
      currentVelocity = (currentVelocity - omega * temp) * exp;
      Vector3 output = target + (change + temp) * exp;
      if (Dot(original_to - current, output - original_to) > 0f) {
        output = original_to;
        currentVelocity = (output - original_to) / deltaTime;
      }
      return output;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

    public bool Equals(Vector3 other) { return x == other.x && y == other.y && z == other.z; }
    public override bool Equals(object other) { return other is Vector3 v && Equals(v); }
    public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
    public override string ToString() { return ToString("F1"); }
    public string ToString(string format) {
      CultureInfo c = CultureInfo.InvariantCulture;
      return "(" + x.ToString(format, c) + ", " + y.ToString(format, c) + ", " + z.ToString(format, c) + ")";
    }
  }
}
