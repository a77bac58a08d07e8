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
    public void Expand(float amount) { m_extents += new Vector3(amount, amount, amount) * 0.5f; }
    public void Expand(Vector3 amount) { m_extents += amount * 0.5f; }

    public bool Contains(Vector3 p) {
      Vector3 lo = min, hi = max;
      return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
    }
    public bool Intersects(Bounds b) {
      Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
      return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
    }
    public Vector3 ClosestPoint(Vector3 p) { return Vector3.Min(Vector3.Max(p, min), max); }
    public float SqrDistance(Vector3 p) { return (ClosestPoint(p) - p).sqrMagnitude; }

    public bool IntersectRay(Ray ray) { float d; return IntersectRay(ray, out d); }
    // Slab test; distance is 0 when the origin is inside.
    public bool IntersectRay(Ray ray, out float distance) {
      Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
      float t_min = 0f, t_max = float.PositiveInfinity;
      for (int i = 0; i < 3; i++) {
        if (Math.Abs(d[i]) < 1E-12f) {
          if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0f; return false; }
          continue;
        }
        float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
        if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
        t_min = Math.Max(t_min, t1);
        t_max = Math.Min(t_max, t2);
        if (t_min > t_max) { distance = 0f; return false; }
      }
      distance = t_min;
      return true;
    }

    public static bool operator ==(Bounds a, Bounds b) { return a.m_center == b.m_center && a.m_extents == b.m_extents; }
    public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }
    public bool Equals(Bounds other) { return m_center.Equals(other.m_center) && m_extents.Equals(other.m_extents); }
    public override bool Equals(object other) { return other is Bounds b && Equals(b); }
    public override int GetHashCode() { return m_center.GetHashCode() ^ (m_extents.GetHashCode() << 2); }
    public override string ToString() { return "Center: " + m_center + ", Extents: " + m_extents; }
  }

  public struct Rect : IEquatable<Rect> {
    float m_x, m_y, m_width, m_height;

    public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; m_width = width; m_height = height; }
    public Rect(Vector2 position, Vector2 size) { m_x = position.x; m_y = position.y; m_width = size.x; m_height = size.y; }
    public Rect(Rect source) { this = source; }

    public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }
    public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) { return new Rect(xmin, ymin, xmax - xmin, ymax - ymin); }

    public float x { get { return m_x; } set { m_x = value; } }
    public float y { get { return m_y; } set { m_y = value; } }
    public float width { get { return m_width; } set { m_width = value; } }
    public float height { get { return m_height; } set { m_height = value; } }
    public Vector2 position { get { return new Vector2(m_x, m_y); } set { m_x = value.x; m_y = value.y; } }
    public Vector2 size { get { return new Vector2(m_width, m_height); } set { m_width = value.x; m_height = value.y; } }
    public Vector2 center { get { return new Vector2(m_x + m_width / 2f, m_y + m_height / 2f); } set { m_x = value.x - m_width / 2f; m_y = value.y - m_height / 2f; } }
    public Vector2 min { get { return new Vector2(xMin, yMin); } }
    public Vector2 max { get { return new Vector2(xMax, yMax); } }
    public float xMin { get { return Math.Min(m_x, m_x + m_width); } set { float old = xMax; m_x = value; m_width = old - m_x; } }
    public float yMin { get { return Math.Min(m_y, m_y + m_height); } set { float old = yMax; m_y = value; m_height = old - m_y; } }
    public float xMax { get { return Math.Max(m_x, m_x + m_width); } set { m_width = value - m_x; } }
    public float yMax { get { return Math.Max(m_y, m_y + m_height); } set { m_height = value - m_y; } }

    public void Set(float x, float y, float width, float height) { m_x = x; m_y = y; m_width = width; m_height = height; }
    public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
    public bool Contains(Vector3 p) { return Contains((Vector2)p); }
    public bool Overlaps(Rect o) { return o.xMax > xMin && o.xMin < xMax && o.yMax > yMin && o.yMin < yMax; }

    public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
    public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }
    public bool Equals(Rect o) { return m_x == o.m_x && m_y == o.m_y && m_width == o.m_width && m_height == o.m_height; }
    public override bool Equals(object other) { return other is Rect r && Equals(r); }
    public override int GetHashCode() { return m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1); }
    public override string ToString() {
      CultureInfo c = CultureInfo.InvariantCulture;
      return "(x:" + m_x.ToString("F2", c) + ", y:" + m_y.ToString("F2", c) + ", width:" + m_width.ToString("F2", c) + ", height:" + m_height.ToString("F2", c) + ")";
    }
  }

  public struct LayerMask {
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
    int m_Mask;

    public int value { get { return m_Mask; } set { m_Mask = value; } }

    public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
    public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

    public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
    public static int NameToLayer(string layerName) {
      for (int i = 0; i < names.Length; i++) if (names[i] != "" && names[i] == layerName) return i;
      return -1;
    }
    public static int GetMask(params string[] layerNames) {
      int mask = 0;
      foreach (string n in layerNames) { int l = NameToLayer(n); if (l != -1) mask |= 1 << l; }
      return mask;
    }
  }
}
