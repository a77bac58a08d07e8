// Stand-in of the Unity engine: Physics (ray casts, and the fixed step: bodies, wheels, trigger and collision messages).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public struct RaycastHit {
    Collider m_collider;
    public Vector3 point { get; set; }
    public Vector3 normal { get; set; }
    public float distance { get; set; }

    internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance) : this() {
      m_collider = collider;
      this.point = point;
      this.normal = normal;
      this.distance = distance;
    }

    public Collider collider { get { return m_collider; } }
  }

  public struct ContactPoint {
    public Vector3 point { get; internal set; }
    public Vector3 normal { get; internal set; }
  }

  public class Collision {
    public Collider collider { get; internal set; }
    public Rigidbody rigidbody { get; internal set; }
    public ContactPoint[] contacts { get; internal set; }
    public Vector3 impulse { get; internal set; }
    public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
    public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
  }

  public static class Physics {
    public const int DefaultRaycastLayers = -5;
    const int GroundLayer = 15;
    const float RollingResistance = 0.02f;

    public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

    internal static readonly List<Collider> ground = new List<Collider>();
    static Dictionary<long, (Collider, Collider)> trigger_pairs = new Dictionary<long, (Collider, Collider)>();
    static Dictionary<long, (Collider, Collider)> collision_pairs = new Dictionary<long, (Collider, Collider)>();

    internal static void ResetAll() {
      gravity = new Vector3(0f, -9.81f, 0f);
      trigger_pairs.Clear();
      collision_pairs.Clear();
      ground.Clear();
      Collider.all.Clear();
      Rigidbody.all.Clear();
      WheelCollider.wheels.Clear();
    }

    #region Ray casts
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask); }
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers); }
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
      RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
      hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
      return hits.Length > 0;
    }

    public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) {
      var hits = new List<RaycastHit>();
      if (ray.direction == Vector3.zero) return hits.ToArray();
      foreach (Collider c in LiveColliders()) {
        if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
        float d;
        Vector3 n;
        if (c.Intersect(ray, out d, out n) && d <= maxDistance) hits.Add(new RaycastHit(c, ray.GetPoint(d), n, d));
      }
      hits.Sort((a, b) => a.distance.CompareTo(b.distance));
      return hits.ToArray();
    }
    #endregion

    static List<Collider> LiveColliders() {
      Collider.all.RemoveAll(c => c.IsDestroyed());
      var list = new List<Collider>();
      foreach (Collider c in Collider.all) {
        if (!(c is WheelCollider) && c.IsLive()) list.Add(c);
      }
      return list;
    }

    static bool IsLiveBody(Rigidbody body) { return body && !body.isAsset && body.gameObject.activeInHierarchy; }

    public static void Simulate(float dt) {
      if (dt <= 0f) return;
      Rigidbody.all.RemoveAll(b => b.IsDestroyed());
      WheelCollider.wheels.RemoveAll(w => w.IsDestroyed());
      List<Collider> live = LiveColliders();
      var bodies = new List<Rigidbody>();
      foreach (Rigidbody b in Rigidbody.all) {
        if (IsLiveBody(b)) bodies.Add(b);
      }
      var body_of = new Rigidbody[live.Count];
      var colliders_of = new Dictionary<Rigidbody, List<int>>(ReferenceEqualityComparer.Instance);
      ground.Clear();
      for (int i = 0; i < live.Count; i++) {
        Collider c = live[i];
        // Bodies without wheels are held up only by non-trigger colliders on layer 15, through
        // RestOnGround. Colliders on every other layer let bodies pass through them. Unity
        // resolves contact between all non-trigger colliders.
        if (c.gameObject.layer == GroundLayer && !c.isTrigger) ground.Add(c);
        Rigidbody b = c.attachedRigidbody;
        if (b == null || !IsLiveBody(b)) continue;
        body_of[i] = b;
        if (!colliders_of.TryGetValue(b, out List<int> own)) colliders_of[b] = own = new List<int>();
        own.Add(i);
      }
      var wheels_of = new Dictionary<Rigidbody, List<WheelCollider>>(ReferenceEqualityComparer.Instance);
      foreach (WheelCollider w in WheelCollider.wheels) {
        if (!w.IsLive()) { w.grounded = false; continue; }
        Rigidbody body = w.attachedRigidbody;
        if (body == null || !IsLiveBody(body)) continue;
        if (!wheels_of.TryGetValue(body, out List<WheelCollider> list)) wheels_of[body] = list = new List<WheelCollider>();
        list.Add(w);
      }

      foreach (Rigidbody b in bodies) b.Integrate(dt, gravity);
      foreach (KeyValuePair<Rigidbody, List<WheelCollider>> pair in wheels_of) Drive(pair.Key, pair.Value, dt);
      foreach (Rigidbody b in bodies) b.Move(dt);
      foreach (Rigidbody b in bodies) {
        List<WheelCollider> list;
        bool on_wheels = wheels_of.TryGetValue(b, out list) && Support(b, list, dt);
        if (!on_wheels && !b.isKinematic && colliders_of.TryGetValue(b, out List<int> own)) RestOnGround(b, own, live, dt);
        if (list != null) foreach (WheelCollider w in list) w.Spin(b, dt);
      }
      Contacts(bodies, live, body_of, colliders_of);
    }

    static void Drive(Rigidbody body, List<WheelCollider> wheels, float dt) {
      int count = 0;
      foreach (WheelCollider w in wheels) {
        w.Probe(body);
        if (w.grounded) count++;
      }
      if (count == 0 || body.isKinematic) return;
      float weight = body.mass * gravity.magnitude / count;
      Vector3 v = body.velocity;
      float side_grip = 0f;
      foreach (WheelCollider w in wheels) {
        if (!w.grounded) continue;
        w.sprungMass = body.mass / count;
        Vector3 fwd = w.hit.forwardDir;
        WheelFrictionCurve ff = w.forwardFriction;
        float grip = weight * ff.extremumValue * ff.stiffness;
        float drive = Mathf.Clamp(w.motorTorque / w.radius * ff.stiffness, -grip, grip);
        v += fwd * (drive / body.mass * dt);
        float along = Vector3.Dot(v, fwd);
        float brake = Mathf.Min(w.brakeTorque / w.radius + weight * RollingResistance, grip) / body.mass * dt;
        if (brake > 0f) v -= fwd * (Math.Sign(along) * Math.Min(Math.Abs(along), brake));
        // forwardSlip is always set to 0 here, while Unity reports the tire's longitudinal slip
        // taken from its friction model.
        w.hit.forwardSlip = 0f;
        w.hit.sidewaysSlip = Vector3.Dot(v, w.hit.sidewaysDir);
        side_grip += w.sidewaysFriction.stiffness;
      }
      WheelCollider first = null;
      Vector3 pressed = Vector3.zero;
      foreach (WheelCollider w in wheels) {
        if (!w.grounded) continue;
        if (first == null) first = w;
        if (w.ground_distance <= w.RestDistance(weight) + 0.01f) pressed += w.hit.normal;
      }
      Vector3 side = first.hit.sidewaysDir;
      v -= side * (Vector3.Dot(v, side) * Mathf.Clamp01(side_grip / count * 10f * dt));
      pressed.Normalize();
      float into = Vector3.Dot(v, pressed);
      if (into < 0f) v -= pressed * into;
      body.velocity = v;
    }

    static bool Support(Rigidbody body, List<WheelCollider> wheels, float dt) {
      int count = 0;
      Vector3 normal = Vector3.zero;
      foreach (WheelCollider w in wheels) {
        w.Probe(body);
        if (w.grounded) { count++; normal += w.hit.normal; }
      }
      if (count == 0 || body.isKinematic) return count > 0;
      normal.Normalize();
      Transform t = body.transform;
      // With two or more wheels grounded, the body is turned straight toward the mean ground
      // normal about its centre of mass. The wheels are then probed again because they have moved.
      // Unity's WheelCollider never sets the body's rotation; it only applies suspension and
      // friction forces.
      if (count >= 2) {
        Vector3 pivot = body.worldCenterOfMass;
        Quaternion turn = Quaternion.Slerp(Quaternion.identity, Quaternion.FromToRotation(t.up, normal), Mathf.Clamp01(15f * dt));
        t.rotation = turn * t.rotation;
        t.position = pivot + turn * (t.position - pivot);
        Vector3 w = body.angularVelocity, about_normal = normal * Vector3.Dot(w, normal);
        body.angularVelocity = about_normal + (w - about_normal) * Mathf.Clamp01(1f - 10f * dt);
        foreach (WheelCollider wc in wheels) wc.Probe(body);
      }
      float weight = body.mass * gravity.magnitude / count;
      float lift = 0f;
      foreach (WheelCollider w in wheels) {
        if (!w.grounded) continue;
        w.hit.force = weight;
        lift = Math.Max(lift, w.RestDistance(weight) - w.ground_distance);
      }
      // The suspension is modelled by moving the body up by the deepest compression and cancelling
      // velocity into the ground. Unity applies spring and damper forces instead.
      if (lift > 0f) {
        t.position += t.up * lift;
        foreach (WheelCollider w in wheels) if (w.grounded) w.ground_distance += lift;
        Vector3 v = body.velocity;
        float into = Vector3.Dot(v, normal);
        if (into < 0f) body.velocity = v - normal * into;
      }
      return true;
    }

    static void RestOnGround(Rigidbody body, List<int> own, List<Collider> live, float dt) {
      foreach (int i in own) {
        Collider c = live[i];
        if (c.isTrigger) continue;
        Bounds b = c.bounds;
        foreach (Collider g in ground) {
          Bounds gb = g.bounds;
          if (!gb.Intersects(b)) continue;
          Ray down = new Ray(new Vector3(b.center.x, Math.Max(b.center.y, gb.max.y + 0.1f), b.center.z), Vector3.down);
          float d;
          Vector3 n;
          if (!g.Intersect(down, out d, out n)) continue;
          float surface = down.origin.y - d;
          if (b.center.y < surface || b.min.y >= surface) continue;
          body.transform.position += Vector3.up * (surface - b.min.y);
          b.center += Vector3.up * (surface - b.min.y);
          Vector3 v = body.velocity;
          if (v.y < 0f) v.y = 0f;
          // on a moving body's ground (a truck's bed) the body goes along with it
          Rigidbody carrier = g.attachedRigidbody;
          if (carrier != null && !carrier.isKinematic) {
            Vector3 slip = new Vector3(carrier.velocity.x - v.x, 0f, carrier.velocity.z - v.z);
            body.transform.position += slip * dt;
            body.velocity = v + slip;
            continue;
          }
          float keep = Mathf.Clamp01(1f - 5f * dt);
          body.velocity = new Vector3(v.x * keep, v.y, v.z * keep);
          body.angularVelocity *= keep;
        }
      }
    }

    #region Trigger and collision messages
    static long Key(Collider a, Collider b) {
      long x = a.GetInstanceID(), y = b.GetInstanceID();
      return x < y ? x << 32 | (uint)y : y << 32 | (uint)x;
    }

    static void Contacts(List<Rigidbody> bodies, List<Collider> live, Rigidbody[] body_of, Dictionary<Rigidbody, List<int>> colliders_of) {
      int count = live.Count;
      var lo = new Vector3[count];
      var hi = new Vector3[count];
      for (int i = 0; i < count; i++) {
        Bounds b = live[i].bounds;
        lo[i] = b.min;
        hi[i] = b.max;
      }
      var triggers = new Dictionary<long, (Collider, Collider)>();
      var collisions = new Dictionary<long, (Collider, Collider)>();
      // Contact is judged by overlap of world bounds boxes, not by the colliders' real shapes.
      // Kinematic bodies are not skipped, so a kinematic body touching a static collider gets
      // OnCollision messages here, where Unity sends none for that pair.
      foreach (Rigidbody body in bodies) {
        if (!body.detectCollisions || !colliders_of.TryGetValue(body, out List<int> own)) continue;
        foreach (int a in own) {
          Collider c = live[a];
          Vector3 al = lo[a], ah = hi[a];
          for (int o = 0; o < count; o++) {
            if (al.x > hi[o].x || ah.x < lo[o].x || al.y > hi[o].y || ah.y < lo[o].y || al.z > hi[o].z || ah.z < lo[o].z) continue;
            Rigidbody ob = body_of[o];
            if (ReferenceEquals(ob, body) || (ob != null && !ob.detectCollisions)) continue;
            Collider other = live[o];
            if (c.isTrigger || other.isTrigger) triggers[Key(c, other)] = Order(c, other);
            else collisions[Key(c, other)] = Order(c, other);
          }
        }
      }
      Dictionary<long, (Collider, Collider)> old_triggers = trigger_pairs, old_collisions = collision_pairs;
      trigger_pairs = triggers;
      collision_pairs = collisions;
      foreach (KeyValuePair<long, (Collider, Collider)> p in triggers) TriggerMessage(p.Value, old_triggers.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
      foreach (KeyValuePair<long, (Collider, Collider)> p in old_triggers) if (!triggers.ContainsKey(p.Key)) TriggerMessage(p.Value, "OnTriggerExit");
      foreach (KeyValuePair<long, (Collider, Collider)> p in collisions) CollisionMessage(p.Value, old_collisions.ContainsKey(p.Key) ? "OnCollisionStay" : "OnCollisionEnter");
      foreach (KeyValuePair<long, (Collider, Collider)> p in old_collisions) if (!collisions.ContainsKey(p.Key)) CollisionMessage(p.Value, "OnCollisionExit");
    }

    static (Collider, Collider) Order(Collider a, Collider b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

    static bool Alive(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

    static void Send(Collider to, string method, object arg) {
      Engine.Dispatch(to.gameObject, method, arg);
      Rigidbody body = to.attachedRigidbody;
      if (body != null && body.gameObject != to.gameObject) Engine.Dispatch(body.gameObject, method, arg);
    }

    static void TriggerMessage((Collider, Collider) p, string method) {
      if (!Alive(p.Item1) || !Alive(p.Item2)) return;
      Send(p.Item1, method, p.Item2);
      if (Alive(p.Item1) && Alive(p.Item2)) Send(p.Item2, method, p.Item1);
    }

    static void CollisionMessage((Collider, Collider) p, string method) {
      if (!Alive(p.Item1) || !Alive(p.Item2)) return;
      Collision to_first = MakeCollision(p.Item1, p.Item2), to_second = MakeCollision(p.Item2, p.Item1);
      Send(p.Item1, method, to_first);
      if (Alive(p.Item1) && Alive(p.Item2)) Send(p.Item2, method, to_second);
    }

    static Collision MakeCollision(Collider self, Collider other) {
      Bounds a = self.bounds, b = other.bounds;
      Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max);
      Vector3 overlap = hi - lo, normal = Vector3.zero;
      int axis = overlap.x <= overlap.y && overlap.x <= overlap.z ? 0 : overlap.y <= overlap.z ? 1 : 2;
      normal[axis] = a.center[axis] >= b.center[axis] ? 1f : -1f;
      Rigidbody self_body = self.attachedRigidbody, other_body = other.attachedRigidbody;
      Vector3 v_self = self_body != null ? self_body.velocity : Vector3.zero;
      Vector3 v_other = other_body != null ? other_body.velocity : Vector3.zero;
      var contact = new ContactPoint { point = (lo + hi) * 0.5f, normal = normal };
      // The stub builds one contact at the centre of the bounds overlap, with its normal on the
      // axis of least overlap. The impulse is relative speed along that normal times this body's
      // mass, or times 1 when there is no body. Unity reports the real contact points and the
      // impulse its solver actually applied.
      return new Collision {
        collider = other,
        rigidbody = other_body,
        contacts = new[] { contact },
        impulse = normal * Math.Abs(Vector3.Dot(v_other - v_self, normal)) * (self_body != null ? self_body.mass : 1f)
      };
    }
    #endregion
  }
}
