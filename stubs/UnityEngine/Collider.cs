// Stand-in of the Unity engine: colliders (oriented boxes and spheres in the world; bounds are their world AABB).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class Collider : Component {
    internal static readonly List<Collider> all = new List<Collider>();
    bool enabled_value = true;

    public Collider() { all.Add(this); }

    public bool enabled { get { return enabled_value; } set { enabled_value = value; } }
    public bool isTrigger { get; set; }

    public Rigidbody attachedRigidbody {
      get {
        for (Transform t = transform; t != null; t = t.parent) {
          Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
          if (body != null) return body;
        }
        return null;
      }
    }

    /// <summary>
    /// A bare Collider counts as a unit cube here, while in Unity a plain Collider has no shape of
    /// its own.
    /// </summary>
    internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

    internal void WorldBox(out Vector3 center, out Quaternion rotation, out Vector3 half) {
      Vector3 c, s;
      LocalBox(out c, out s);
      Vector3 scale = Vector3.one;
      Quaternion q = Quaternion.identity;
      for (Transform t = transform; t != null; t = t.parent) {
        Vector3 ls = t.localScale;
        Quaternion lr = t.localRotation;
        c = lr * Vector3.Scale(ls, c) + t.localPosition;
        scale = Vector3.Scale(scale, ls);
        q = lr * q;
      }
      center = c;
      rotation = q;
      half = new Vector3(Math.Abs(s.x * scale.x), Math.Abs(s.y * scale.y), Math.Abs(s.z * scale.z)) * 0.5f;
    }

    /// <summary>
    /// Computed even for a disabled collider or inactive object, whereas Unity reports an empty box
    /// then.
    /// </summary>
    public Bounds bounds {
      get {
        Vector3 c, h;
        Quaternion q;
        WorldBox(out c, out q, out h);
        Vector3 ax = q * new Vector3(h.x, 0f, 0f), ay = q * new Vector3(0f, h.y, 0f), az = q * new Vector3(0f, 0f, h.z);
        Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
        return new Bounds(c, e * 2f);
      }
    }

    internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) {
      Vector3 c, h;
      Quaternion q;
      WorldBox(out c, out q, out h);
      Quaternion inv = Quaternion.Inverse(q);
      Vector3 o = inv * (ray.origin - c), d = inv * ray.direction;
      distance = 0f;
      normal = Vector3.zero;
      float t_min = float.NegativeInfinity, t_max = float.PositiveInfinity;
      int axis = -1;
      float sign = 0f;
      for (int i = 0; i < 3; i++) {
        if (Math.Abs(d[i]) < 1E-9f) {
          if (o[i] < -h[i] || o[i] > h[i]) return false;
          continue;
        }
        float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
        float s = -1f;
        if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1f; }
        if (t1 > t_min) { t_min = t1; axis = i; sign = s; }
        if (t2 < t_max) t_max = t2;
        if (t_min > t_max) return false;
      }
      if (axis < 0 || t_min < 0f) return false;
      Vector3 local_n = Vector3.zero;
      local_n[axis] = sign;
      distance = t_min;
      normal = q * local_n;
      return true;
    }

    internal bool IsLive() {
      return this && enabled_value && !isAsset && gameObject.activeInHierarchy;
    }
  }

  public class BoxCollider : Collider {
    public Vector3 center { get; set; } = Vector3.zero;
    public Vector3 size { get; set; } = Vector3.one;
    internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
  }
}
