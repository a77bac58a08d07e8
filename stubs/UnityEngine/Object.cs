// Stand-in of the Unity engine: Object, the base of everything the engine owns (identity, destruction, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  /// <summary>
  /// This enum has no members, so only a zero value exists. Unity's HideFlags defines named flags
  /// such as None, HideInHierarchy and DontSave.
  /// </summary>
  [Flags]
  public enum HideFlags {
  }

  public class Object {
    static int next_instance_id = 1;

    string object_name = string.Empty;
    int instance_id;
    internal bool destroyed;
    internal bool asset_flag;

    public Object() {
      instance_id = next_instance_id++;
      asset_flag = Engine.asset_mode > 0;
    }

    public string name {
      get { return GetObjectName(); }
      set { SetObjectName(value); }
    }

    internal virtual string GetObjectName() { return object_name; }
    internal virtual void SetObjectName(string value) { object_name = value ?? string.Empty; }

    public HideFlags hideFlags { get; set; }

    public virtual bool isAsset { get { return asset_flag; } }

    internal virtual bool IsDestroyed() { return destroyed; }

    public int GetInstanceID() { return instance_id; }

    public override int GetHashCode() { return instance_id; }

    public override bool Equals(object other) {
      if (other != null && !(other is Object)) return false;
      return Same(this, (Object)other);
    }

    public override string ToString() { return name + " (" + GetType().FullName + ")"; }

    static bool Same(Object a, Object b) {
      bool a_null = (object)a == null || a.IsDestroyed();
      bool b_null = (object)b == null || b.IsDestroyed();
      if (a_null || b_null) return a_null && b_null;
      return ReferenceEquals(a, b);
    }

    public static bool operator ==(Object a, Object b) { return Same(a, b); }
    public static bool operator !=(Object a, Object b) { return !Same(a, b); }
    public static implicit operator bool(Object o) { return (object)o != null && !o.IsDestroyed(); }

    internal Object CloneShallow() {
      var copy = (Object)MemberwiseClone();
      copy.instance_id = next_instance_id++;
      copy.destroyed = false;
      copy.asset_flag = Engine.asset_mode > 0;
      return copy;
    }

    #region Instantiate
    public static Object Instantiate(Object original) {
      return Cloner.Instantiate(original, null, Vector3.zero, Quaternion.identity, false);
    }

    public static Object Instantiate(Object original, Transform parent) {
      return Cloner.Instantiate(original, parent, Vector3.zero, Quaternion.identity, false);
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
      return Cloner.Instantiate(original, null, position, rotation, true);
    }

    public static T Instantiate<T>(T original) where T : Object {
      return (T)Instantiate((Object)original);
    }

    public static T Instantiate<T>(T original, Transform parent) where T : Object {
      return (T)Instantiate((Object)original, parent);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
      return (T)Instantiate((Object)original, position, rotation);
    }
    #endregion

    #region Destroy
    public static void Destroy(Object obj) { Destroy(obj, 0f); }

    public static void Destroy(Object obj, float t) {
      if (!obj) return;
      if (obj is Transform) {
        Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead (" + obj.name + ").");
        return;
      }
      if (obj.isAsset) {
        Debug.LogError("Destroying assets is not permitted to avoid data loss (" + obj.name + ").");
        return;
      }
      Engine.ScheduleDestroy(obj, t);
    }

    public static void DontDestroyOnLoad(Object target) {
      GameObject go = target as GameObject;
      if (go == null && target is Component) go = ((Component)target).gameObject;
      if (go == null) return;
      go.transform.root.gameObject.MarkDontDestroyOnLoad();
    }
    #endregion

    #region Find
    public static T[] FindObjectsOfType<T>() where T : Object {
      return FindObjectsOfType<T>(false);
    }

    public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object {
      var list = new List<T>();
      foreach (Object o in Engine.FindObjects(typeof(T), includeInactive)) list.Add((T)o);
      return list.ToArray();
    }
    #endregion
  }
}
