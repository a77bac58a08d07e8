// Stand-in of the Unity engine: Rigidbody, a body Physics.Simulate moves (forces, gravity, drag; no contact solver).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
  public enum RigidbodyInterpolation { Interpolate = 1 }

  public class Rigidbody : Component {
    internal static readonly List<Rigidbody> all = new List<Rigidbody>();

    float mass_value = 1f;
    bool center_set;
    Vector3 center_of_mass;
    bool inertia_set;
    Vector3 inertia;
    internal Vector3 force_accel, force_change, torque_accel, torque_change;
    internal bool has_move_position;
    internal Vector3 move_position;

    public Rigidbody() { all.Add(this); }

    public Vector3 velocity { get; set; }
    public Vector3 angularVelocity { get; set; }
    public float mass { get { return mass_value; } set { mass_value = Math.Max(1E-07f, value); } }
    public float drag { get; set; }
    public bool isKinematic { get; set; }
    public RigidbodyInterpolation interpolation { get; set; }
    public bool detectCollisions { get; set; } = true;
    public float maxAngularVelocity { get; set; } = 7f;

    public Vector3 centerOfMass {
      get {
        if (center_set) return center_of_mass;
        Collider[] cols = OwnColliders();
        if (cols.Length == 0) return Vector3.zero;
        Vector3 sum = Vector3.zero;
        foreach (Collider c in cols) sum += transform.InverseTransformPoint(c.bounds.center);
        return sum / cols.Length;
      }
      set { center_of_mass = value; center_set = true; }
    }
    public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

    public Vector3 inertiaTensor {
      get {
        if (inertia_set) return inertia;
        Vector3 s = Vector3.one;
        Collider[] cols = OwnColliders();
        if (cols.Length > 0) {
          Bounds b = cols[0].bounds;
          foreach (Collider c in cols) b.Encapsulate(c.bounds);
          s = b.size;
        }
        float m = mass_value / 12f;
        return new Vector3(m * (s.y * s.y + s.z * s.z), m * (s.x * s.x + s.z * s.z), m * (s.x * s.x + s.y * s.y));
      }
      set { inertia = value; inertia_set = true; }
    }

    public Vector3 position { get { return transform.position; } set { transform.position = value; } }

    public void MovePosition(Vector3 position) { move_position = position; has_move_position = true; }

    public void AddForce(Vector3 force, ForceMode mode) {
      switch (mode) {
        case ForceMode.Force: force_accel += force / mass_value; break;
        case ForceMode.Acceleration: force_accel += force; break;
        case ForceMode.Impulse: force_change += force / mass_value; break;
        case ForceMode.VelocityChange: force_change += force; break;
      }
    }

    public void AddTorque(Vector3 torque, ForceMode mode) {
      switch (mode) {
        case ForceMode.Force: torque_accel += InverseInertia(torque); break;
        case ForceMode.Acceleration: torque_accel += torque; break;
        case ForceMode.Impulse: torque_change += InverseInertia(torque); break;
        case ForceMode.VelocityChange: torque_change += torque; break;
      }
    }

    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
      AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
    }
    /// <summary>
    /// Distance and direction are measured from the world centre of mass, and the result is only a
    /// linear force; Unity measures to the body's colliders and can also give the body spin.
    /// </summary>
    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
      Vector3 center = worldCenterOfMass;
      Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
      float distance = Vector3.Distance(explosionPosition, center);
      if (explosionRadius > 0f && distance > explosionRadius) return;
      float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
      Vector3 dir = (center - from).normalized;
      if (dir == Vector3.zero) dir = Vector3.up;
      AddForce(dir * explosionForce * falloff, mode);
    }

    Vector3 InverseInertia(Vector3 torque) {
      Quaternion q = transform.rotation;
      Vector3 local = Quaternion.Inverse(q) * torque, i = inertiaTensor;
      local = new Vector3(local.x / Math.Max(i.x, 1E-07f), local.y / Math.Max(i.y, 1E-07f), local.z / Math.Max(i.z, 1E-07f));
      return q * local;
    }

    internal Collider[] OwnColliders() {
      var list = new List<Collider>();
      foreach (Collider c in GetComponentsInChildren<Collider>()) {
        if (c.enabled && !(c is WheelCollider) && c.attachedRigidbody == this) list.Add(c);
      }
      return list.ToArray();
    }

    internal void Integrate(float dt, Vector3 gravity) {
      Transform t = transform;
      if (isKinematic) {
        if (has_move_position) t.position = move_position;
        ClearAccumulated();
        return;
      }
      if (has_move_position) t.position = move_position;
      Vector3 v = velocity, w = angularVelocity;
      v += gravity * dt;
      v += force_accel * dt + force_change;
      w += torque_accel * dt + torque_change;
      v *= Mathf.Clamp01(1f - drag * dt);
      // Angular drag is fixed at 0.05, Unity's default angularDrag; this stub has no property for
      // changing it.
      w *= Mathf.Clamp01(1f - 0.05f * dt);
      if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
      velocity = v;
      angularVelocity = w;
      ClearAccumulated();
    }

    internal void Move(float dt) {
      if (isKinematic) return;
      Transform t = transform;
      Vector3 com_local = centerOfMass;
      Vector3 com = t.TransformPoint(com_local) + velocity * dt;
      Quaternion rot = t.rotation;
      float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
      if (angle > 0f) rot = Quaternion.Normalize(Quaternion.AngleAxis(angle, angularVelocity) * rot);
      t.rotation = rot;
      t.position += com - t.TransformPoint(com_local);
    }

    void ClearAccumulated() {
      force_accel = force_change = torque_accel = torque_change = Vector3.zero;
      has_move_position = false;
    }
  }
}
