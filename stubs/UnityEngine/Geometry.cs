// Stand-in of the Unity engine: Ray, Bounds, Rect and LayerMask.
using System;
using System.Globalization;

namespace UnityEngine {
  public struct Ray {
    Vector3 m_origin, m_direction;

    public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }

    public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
    public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
    public Vector3 GetPoint(float distance) { return m_origin + m_direction * distance; }
    public override string ToString() { return "Origin: " + m_origin + ", Dir: " + m_direction; }
  }

  public struct Bounds : IEquatable<Bounds> {
    Vector3 m_center, m_extents;

    public Bounds(Vector3 center, Vector3 size) { m_center = center; m_extents = size * 0.5f; }

    public Vector3 center { get { return m_center; } set { m_center = value; } }
    public Vector3 size { get { return m_extents * 2f; } set { m_extents = value * 0.5f; } }
    public Vector3 extents { get { return m_extents; } set { m_extents = value; } }
    public Vector3 min { get { return m_center - m_extents; } set { SetMinMax(value, max); } }
    public Vector3 max { get { return m_center + m_extents; } set { SetMinMax(min, value); } }

    public void SetMinMax(Vector3 min, Vector3 max) { m_extents = (max - min) * 0.5f; m_center = min + m_extents; }
    public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }
    public void Encapsulate(Bounds bounds) { Encapsulate(bounds.min); Encapsulate(bounds.max); }

    public bool Intersects(Bounds b) {
      Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
      return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
    }
    public Vector3 ClosestPoint(Vector3 p) { return Vector3.Min(Vector3.Max(p, min), max); }

    public bool Equals(Bounds other) { return m_center.Equals(other.m_center) && m_extents.Equals(other.m_extents); }
    public override bool Equals(object other) { return other is Bounds b && Equals(b); }
    public override int GetHashCode() { return m_center.GetHashCode() ^ (m_extents.GetHashCode() << 2); }
    public override string ToString() { return "Center: " + m_center + ", Extents: " + m_extents; }
  }

  public struct Rect : IEquatable<Rect> {
    float m_x, m_y, m_width, m_height;

    public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; m_width = width; m_height = height; }

    public float x { get { return m_x; } set { m_x = value; } }
    public float y { get { return m_y; } set { m_y = value; } }
    public float width { get { return m_width; } set { m_width = value; } }
    public float height { get { return m_height; } set { m_height = value; } }

    public bool Equals(Rect o) { return m_x == o.m_x && m_y == o.m_y && m_width == o.m_width && m_height == o.m_height; }
    public override bool Equals(object other) { return other is Rect r && Equals(r); }
    public override int GetHashCode() { return m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1); }
    public override string ToString() {
      CultureInfo c = CultureInfo.InvariantCulture;
      return "(x:" + m_x.ToString("F2", c) + ", y:" + m_y.ToString("F2", c) + ", width:" + m_width.ToString("F2", c) + ", height:" + m_height.ToString("F2", c) + ")";
    }
  }

  public struct LayerMask {
    int m_Mask;

    public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
    public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
  }
}
