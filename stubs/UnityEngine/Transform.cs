// Stand-in of the Unity engine: Transform, position/rotation/scale in the parent-child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
  public enum Space { World = 0, Self = 1 }

  public class Transform : Component, IEnumerable {
    Vector3 local_position = Vector3.zero;
    Quaternion local_rotation = Quaternion.identity;
    Vector3 local_scale = Vector3.one;
    Transform parent_transform;
    internal readonly List<Transform> children = new List<Transform>();

    internal Transform() { }

    #region Hierarchy
    public Transform parent {
      get { return parent_transform; }
      set { SetParent(value, true); }
    }

    public void SetParent(Transform p) { SetParent(p, true); }

    public void SetParent(Transform p, bool worldPositionStays) {
      if (p == parent_transform) return;
      for (Transform t = p; t != null; t = t.parent_transform) {
        if (t == this) {
          Debug.LogError("Cannot set the parent of " + name + " to one of its own children.");
          return;
        }
      }
      bool was_active = gameObject.activeInHierarchy;
      if (worldPositionStays) LinkKeepWorld(p);
      else Link(p);
      bool now_active = gameObject.activeInHierarchy;
      if (was_active != now_active) Engine.HierarchyActiveChanged(gameObject, now_active);
    }

    internal void LinkKeepWorld(Transform p) {
      Vector3 world_pos = position;
      Quaternion world_rot = rotation;
      Vector3 world_scale = lossyScale;
      Link(p);
      position = world_pos;
      rotation = world_rot;
      Vector3 ps = parent_transform != null ? parent_transform.lossyScale : Vector3.one;
      localScale = new Vector3(Div(world_scale.x, ps.x), Div(world_scale.y, ps.y), Div(world_scale.z, ps.z));
    }

    internal void Link(Transform p) {
      if (parent_transform != null) parent_transform.children.Remove(this);
      parent_transform = p;
      if (p != null) p.children.Add(this);
    }

    public Transform root {
      get {
        Transform t = this;
        while (t.parent_transform != null) t = t.parent_transform;
        return t;
      }
    }

    public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

    internal Transform FindPath(string path, bool active_only) {
      if (path == null) return null;
      Transform current = this;
      foreach (string part in path.Split('/')) {
        if (part.Length == 0) continue;
        Transform next = null;
        foreach (Transform c in current.children) {
          if (c.name == part && (!active_only || c.gameObject.activeSelf)) {
            next = c;
            break;
          }
        }
        if (next == null) return null;
        current = next;
      }
      return current;
    }
    #endregion

    #region Local and world values
    public Vector3 localPosition {
      get { return local_position; }
      set { local_position = value; }
    }

    public Quaternion localRotation {
      get { return local_rotation; }
      set { local_rotation = value; }
    }

    public Vector3 localScale {
      get { return local_scale; }
      set { local_scale = value; }
    }

    public Vector3 position {
      get { return parent_transform == null ? local_position : parent_transform.TransformPoint(local_position); }
      set { localPosition = parent_transform == null ? value : parent_transform.InverseTransformPoint(value); }
    }

    public Quaternion rotation {
      get {
        Quaternion q = local_rotation;
        for (Transform t = parent_transform; t != null; t = t.parent_transform) q = t.local_rotation * q;
        return q;
      }
      set { localRotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
    }

    public Vector3 eulerAngles {
      get { return rotation.eulerAngles; }
      set { rotation = Quaternion.Euler(value); }
    }

    public Vector3 localEulerAngles {
      get { return local_rotation.eulerAngles; }
      set { localRotation = Quaternion.Euler(value); }
    }

    /// <summary>
    /// Multiplies the local scales component by component and ignores every rotation in the chain,
    /// so a rotated child under a non-uniformly scaled parent can get a different value than in
    /// Unity, which derives lossyScale from the world matrix.
    /// </summary>
    public Vector3 lossyScale {
      get {
        Vector3 s = local_scale;
        for (Transform t = parent_transform; t != null; t = t.parent_transform) s = Vector3.Scale(s, t.local_scale);
        return s;
      }
    }

    public Vector3 forward {
      get { return rotation * Vector3.forward; }
      set { rotation = Quaternion.LookRotation(value); }
    }

    public Vector3 right {
      get { return rotation * Vector3.right; }
      set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
    }

    public Vector3 up {
      get { return rotation * Vector3.up; }
      set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
    }

    public Matrix4x4 localToWorldMatrix {
      get {
        Matrix4x4 m = Matrix4x4.TRS(local_position, local_rotation, local_scale);
        return parent_transform == null ? m : parent_transform.localToWorldMatrix * m;
      }
    }

    public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
    #endregion

    #region Space conversions
    public Vector3 TransformPoint(Vector3 p) {
      for (Transform t = this; t != null; t = t.parent_transform) {
        p = t.local_rotation * Vector3.Scale(t.local_scale, p) + t.local_position;
      }
      return p;
    }

    public Vector3 InverseTransformPoint(Vector3 p) {
      if (parent_transform != null) p = parent_transform.InverseTransformPoint(p);
      p = Quaternion.Inverse(local_rotation) * (p - local_position);
      return new Vector3(Div(p.x, local_scale.x), Div(p.y, local_scale.y), Div(p.z, local_scale.z));
    }

    public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

    static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
    #endregion

    #region Moving
    public void Translate(Vector3 translation, Space relativeTo) {
      if (relativeTo == Space.World) position += translation;
      else position += TransformDirection(translation);
    }

    public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

    public void Rotate(Vector3 eulers, Space relativeTo) {
      Quaternion q = Quaternion.Euler(eulers);
      if (relativeTo == Space.Self) localRotation = local_rotation * q;
      else rotation = q * rotation;
    }

    public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

    public void Rotate(Vector3 axis, float angle, Space relativeTo) {
      Vector3 world_axis = relativeTo == Space.Self ? TransformDirection(axis) : axis;
      rotation = Quaternion.AngleAxis(angle, world_axis) * rotation;
    }
    #endregion
  }
}
