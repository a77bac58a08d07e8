// Stand-in of the Unity engine: WheelCollider, a ray-cast wheel that holds its body above the ground (layer 15) and drives it.
using System.Collections.Generic;

namespace UnityEngine {
  public struct JointSpring {
    public float spring, damper, targetPosition;
  }

  public struct WheelFrictionCurve {
    public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
  }

  public struct WheelHit {
    public Collider collider;
    public Vector3 point, normal, forwardDir, sidewaysDir;
    public float force, forwardSlip, sidewaysSlip;
  }

  public class WheelCollider : Collider {
    internal static readonly List<WheelCollider> wheels = new List<WheelCollider>();
    internal bool grounded;
    internal WheelHit hit;
    internal float ground_distance;
    float spin, rpm;

    public WheelCollider() {
      wheels.Add(this);
      suspensionSpring = new JointSpring { spring = 35000f, damper = 4500f, targetPosition = 0.5f };
      forwardFriction = new WheelFrictionCurve { extremumSlip = 0.4f, extremumValue = 1f, asymptoteSlip = 0.8f, asymptoteValue = 0.5f, stiffness = 1f };
      sidewaysFriction = new WheelFrictionCurve { extremumSlip = 0.2f, extremumValue = 1f, asymptoteSlip = 0.5f, asymptoteValue = 0.75f, stiffness = 1f };
    }

    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    public float suspensionDistance { get; set; } = 0.3f;
    public JointSpring suspensionSpring { get; set; }
    public float mass { get; set; } = 20f;
    public WheelFrictionCurve forwardFriction { get; set; }
    public WheelFrictionCurve sidewaysFriction { get; set; }
    public float motorTorque { get; set; }
    public float brakeTorque { get; set; }
    public float sprungMass { get; internal set; }

    public bool GetGroundHit(out WheelHit hit) {
      hit = grounded ? this.hit : new WheelHit();
      return grounded;
    }

    public void GetWorldPose(out Vector3 pos, out Quaternion quat) {
      Vector3 origin = transform.TransformPoint(center);
      float travel = grounded ? Mathf.Clamp(ground_distance - radius, 0f, suspensionDistance) : suspensionDistance;
      pos = origin - transform.up * travel;
      quat = transform.rotation * Quaternion.Euler(spin, 0f, 0f);
    }

    internal override void LocalBox(out Vector3 c, out Vector3 s) {
      c = center;
      float d = radius * 2f;
      s = new Vector3(d, d, d);
    }

    internal override bool Intersect(Ray ray, out float distance, out Vector3 normal) {
      distance = 0f;
      normal = Vector3.zero;
      return false;
    }

    internal float RestDistance(float weight) {
      JointSpring s = suspensionSpring;
      float compression = suspensionDistance * Mathf.Clamp01(s.targetPosition);
      if (s.spring > 0f) compression += weight / s.spring;
      else compression = suspensionDistance;
      return radius + suspensionDistance - Mathf.Clamp(compression, 0f, suspensionDistance);
    }

    internal void Probe(Rigidbody body) {
      Vector3 up = transform.up;
      Vector3 origin = transform.TransformPoint(center);
      float reach = suspensionDistance + radius;
      Ray ray = new Ray(origin + up * radius, -up);
      grounded = false;
      float best = reach + radius;
      foreach (Collider c in Physics.ground) {
        if (body != null && c.attachedRigidbody == body) continue;
        float d;
        Vector3 n;
        if (!c.Intersect(ray, out d, out n) || d > best) continue;
        best = d;
        grounded = true;
        hit = new WheelHit { collider = c, point = ray.GetPoint(d), normal = n };
      }
      if (!grounded) return;
      ground_distance = best - radius;
      hit.forwardDir = Vector3.ProjectOnPlane(transform.forward, hit.normal).normalized;
      hit.sidewaysDir = Vector3.Cross(hit.normal, hit.forwardDir);
    }

    internal void Spin(Rigidbody body, float dt) {
      if (grounded && body != null) {
        // While grounded, rpm here comes straight from the body's speed along the contact's
        // forward direction, so this method never lets the wheel spin up under motorTorque or lock
        // under brakeTorque. Unity works out wheel rotation from the applied torques and tyre
        // friction.
        float speed = Vector3.Dot(body.velocity, hit.forwardDir);
        rpm = speed / (2f * Mathf.PI * radius) * 60f;
      } else {
        rpm *= Mathf.Clamp01(1f - 0.25f * dt);
      }
      spin = Mathf.Repeat(spin + rpm / 60f * 360f * dt, 360f);
    }
  }
}
