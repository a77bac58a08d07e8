// Stand-in of the Unity engine: colliders (oriented boxes and spheres in the world; bounds are their world AABB).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class PhysicMaterial : Object {
    public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
    public PhysicMaterial() { }
    public PhysicMaterial(string name) { this.name = name; }
  }

  public class Collider : Component {
    internal static readonly List<Collider> all = new List<Collider>();
    bool enabled_value = true;

    public Collider() { all.Add(this); }

    public bool enabled { get { return enabled_value; } set { enabled_value = value; } }
    public bool isTrigger { get; set; }
    public float contactOffset { get; set; } = 0.01f;
    public PhysicMaterial material { get; set; }
    public PhysicMaterial sharedMaterial { get { return material; } set { material = value; } }

    public Rigidbody attachedRigidbody {
      get {
        for (Transform t = transform; t != null; t = t.parent) {
          Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
          if (body != null) return body;
        }
        return null;
      }
    }

    // The collider as a box in its own transform's space (before scale).
    internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

    // World oriented box: center, rotation and half sizes along the rotated axes.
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

    public Vector3 ClosestPoint(Vector3 position) {
      Vector3 c, h;
      Quaternion q;
      WorldBox(out c, out q, out h);
      Vector3 l = Quaternion.Inverse(q) * (position - c);
      l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
      return c + q * l;
    }
    public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

    public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
      hitInfo = new RaycastHit();
      float d;
      Vector3 n;
      if (!Intersect(ray, out d, out n) || d > maxDistance) return false;
      hitInfo = new RaycastHit(this, ray.GetPoint(d), n, d);
      return true;
    }

    // Distance along the ray to where it enters the collider (rays starting inside miss, as in Unity).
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

    // Enabled, on an active object of the scene.
    internal bool IsLive() {
      return this && enabled_value && !isAsset && gameObject.activeInHierarchy;
    }
  }

  public class BoxCollider : Collider {
    public Vector3 center { get; set; } = Vector3.zero;
    public Vector3 size { get; set; } = Vector3.one;
    internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
  }

  public class SphereCollider : Collider {
    public Vector3 center { get; set; } = Vector3.zero;
    public float radius { get; set; } = 0.5f;

    internal float WorldRadius() {
      Vector3 s = transform.lossyScale;
      return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
    }
    internal override void LocalBox(out Vector3 c, out Vector3 s) {
      c = center;
      Vector3 scale = transform.lossyScale;
      float r = WorldRadius() * 2f;
      s = new Vector3(r / NonZero(scale.x), r / NonZero(scale.y), r / NonZero(scale.z));
    }
    static float NonZero(float v) { return Math.Abs(v) < 1E-9f ? 1E-9f : Math.Abs(v); }

    internal override bool Intersect(Ray ray, out float distance, out Vector3 normal) {
      Vector3 c = transform.TransformPoint(center);
      float r = WorldRadius();
      Vector3 oc = ray.origin - c;
      float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
      float disc = b * b - q;
      distance = 0f;
      normal = Vector3.zero;
      if (q < 0f || disc < 0f) return false;
      distance = -b - (float)Math.Sqrt(disc);
      if (distance < 0f) return false;
      normal = (ray.GetPoint(distance) - c).normalized;
      return true;
    }
  }

  public class CapsuleCollider : Collider {
    public Vector3 center { get; set; } = Vector3.zero;
    public float radius { get; set; } = 0.5f;
    public float height { get; set; } = 2f;
    public int direction { get; set; } = 1;
    internal override void LocalBox(out Vector3 c, out Vector3 s) {
      c = center;
      float d = radius * 2f;
      s = new Vector3(d, d, d);
      s[direction] = Math.Max(d, height);
    }
  }

  public class MeshCollider : Collider {
    public Mesh sharedMesh { get; set; }
    public bool convex { get; set; }
    internal override void LocalBox(out Vector3 c, out Vector3 s) {
      if (sharedMesh != null) { c = sharedMesh.bounds.center; s = sharedMesh.bounds.size; return; }
      c = Vector3.zero;
      s = Vector3.one;
    }
  }
}
