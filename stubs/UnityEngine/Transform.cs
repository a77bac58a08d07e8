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

    public bool hasChanged { get; set; } = true;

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
      hasChanged = true;
      bool now_active = gameObject.activeInHierarchy;
      if (was_active != now_active) Engine.HierarchyActiveChanged(gameObject, now_active);
    }

    // Re-links keeping the world position, rotation and scale (no lifecycle).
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

    // Re-links without touching local values or lifecycle.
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

    public int childCount { get { return children.Count; } }

    public Transform GetChild(int index) { return children[index]; }

    public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

    public void DetachChildren() {
      foreach (Transform c in new List<Transform>(children)) c.SetParent(null, true);
    }

    public int GetSiblingIndex() {
      if (parent_transform != null) return parent_transform.children.IndexOf(this);
      int index = 0;
      foreach (GameObject go in Engine.SceneObjects()) {
        if (go.transform == this) return index;
        if (go.transform.parent_transform == null) index++;
      }
      return 0;
    }

    public void SetSiblingIndex(int index) {
      if (parent_transform == null) return;
      List<Transform> list = parent_transform.children;
      list.Remove(this);
      list.Insert(index < 0 ? 0 : (index > list.Count ? list.Count : index), this);
    }

    public void SetAsFirstSibling() { SetSiblingIndex(0); }
    public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

    public bool IsChildOf(Transform p) {
      for (Transform t = this; t != null; t = t.parent_transform) {
        if (t == p) return true;
      }
      return false;
    }

    // Finds a child by name, or by a "a/b" path, among active and inactive children.
    public Transform Find(string n) { return FindPath(n, false); }

    [System.Obsolete("use Find")]
    public Transform FindChild(string n) { return FindPath(n, false); }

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
      set { local_position = value; hasChanged = true; }
    }

    public Quaternion localRotation {
      get { return local_rotation; }
      set { local_rotation = value; hasChanged = true; }
    }

    public Vector3 localScale {
      get { return local_scale; }
      set { local_scale = value; hasChanged = true; }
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

    public Vector3 lossyScale {
      get {
        Vector3 s = local_scale;
        for (Transform t = parent_transform; t != null; t = t.parent_transform) s = Vector3.Scale(s, t.local_scale);
        return s;
      }
    }

    public void SetPositionAndRotation(Vector3 pos, Quaternion rot) {
      position = pos;
      rotation = rot;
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

    public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

    public Vector3 InverseTransformPoint(Vector3 p) {
      if (parent_transform != null) p = parent_transform.InverseTransformPoint(p);
      p = Quaternion.Inverse(local_rotation) * (p - local_position);
      return new Vector3(Div(p.x, local_scale.x), Div(p.y, local_scale.y), Div(p.z, local_scale.z));
    }

    public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

    public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
    public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
    public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
    public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }

    public Vector3 TransformVector(Vector3 v) {
      for (Transform t = this; t != null; t = t.parent_transform) v = t.local_rotation * Vector3.Scale(t.local_scale, v);
      return v;
    }

    public Vector3 InverseTransformVector(Vector3 v) {
      if (parent_transform != null) v = parent_transform.InverseTransformVector(v);
      v = Quaternion.Inverse(local_rotation) * v;
      return new Vector3(Div(v.x, local_scale.x), Div(v.y, local_scale.y), Div(v.z, local_scale.z));
    }

    static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
    #endregion

    #region Moving
    public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

    public void Translate(Vector3 translation, Space relativeTo) {
      if (relativeTo == Space.World) position += translation;
      else position += TransformDirection(translation);
    }

    public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
    public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

    public void Translate(Vector3 translation, Transform relativeTo) {
      if (relativeTo != null) position += relativeTo.TransformDirection(translation);
      else position += translation;
    }

    public void Translate(float x, float y, float z, Transform relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

    public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

    public void Rotate(Vector3 eulers, Space relativeTo) {
      Quaternion q = Quaternion.Euler(eulers);
      if (relativeTo == Space.Self) localRotation = local_rotation * q;
      else rotation = q * rotation;
    }

    public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
    public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }
    public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

    public void Rotate(Vector3 axis, float angle, Space relativeTo) {
      Vector3 world_axis = relativeTo == Space.Self ? TransformDirection(axis) : axis;
      rotation = Quaternion.AngleAxis(angle, world_axis) * rotation;
    }

    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
      Quaternion q = Quaternion.AngleAxis(angle, axis);
      position = point + q * (position - point);
      rotation = q * rotation;
    }

    public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
    public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
    public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

    public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
      Vector3 dir = worldPosition - position;
      if (dir.sqrMagnitude < 1e-12f) return;
      rotation = Quaternion.LookRotation(dir, worldUp);
    }
    #endregion
  }
}
