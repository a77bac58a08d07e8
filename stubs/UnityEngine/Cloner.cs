// Stand-in of the Unity engine: Instantiate's copy of a hierarchy, its components and their fields, with references inside it pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
  internal sealed class Cloner {
    const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<Type, FieldInfo[]> fields_cache = new Dictionary<Type, FieldInfo[]>();
    static readonly Dictionary<Type, bool> plain_cache = new Dictionary<Type, bool>();
    static readonly Dictionary<Type, bool> refs_cache = new Dictionary<Type, bool>();
    static readonly object Skip = new object();
    static readonly object Share = new object();

    readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
    readonly Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

    internal static Object Instantiate(Object original, Transform parent, Vector3 position, Quaternion rotation, bool has_pose) {
      if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
      GameObject source = original as GameObject ?? (original as Component)?.gameObject;
      if (source == null) {
        Object copy = original.CloneShallow();
        copy.name = original.name + "(Clone)";
        return copy;
      }

      var cloner = new Cloner();
      Transform src = source.transform;
      GameObject root = cloner.CopyObjects(source);
      cloner.CopyFields();
      root.name = source.name + "(Clone)";

      Transform tr = root.transform;
      if (has_pose) {
        tr.Link(parent);
        tr.position = position;
        tr.rotation = rotation;
        tr.localScale = src.localScale;
      } else if (parent == null) {
        tr.localPosition = src.position;
        tr.localRotation = src.rotation;
        tr.localScale = src.localScale;
      } else {
        tr.localPosition = src.localPosition;
        tr.localRotation = src.localRotation;
        tr.localScale = src.localScale;
        tr.Link(parent);
      }

      Engine.CloneCreated(root);
      return original is GameObject ? root : cloner.map[original];
    }

    GameObject CopyObjects(GameObject source) {
      var copy = new GameObject(source.name);
      map[source] = copy;
      map[source.transform] = copy.transform;
      copy.tag = source.tag;
      copy.layer = source.layer;
      copy.active_self = source.active_self;
      copy.hideFlags = source.hideFlags;
      copy.isStatic = source.isStatic;
      copy.transform.localPosition = source.transform.localPosition;
      copy.transform.localRotation = source.transform.localRotation;
      copy.transform.localScale = source.transform.localScale;
      foreach (Component c in source.components) {
        if (c is Transform || c.destroyed) continue;
        var cc = (Component)Activator.CreateInstance(c.GetType(), true);
        copy.AttachComponent(cc);
        if (c is Behaviour b) ((Behaviour)cc).enabled_value = b.enabled_value;
        if (c is MonoBehaviour mb) ((MonoBehaviour)cc).useGUILayout = mb.useGUILayout;
        cc.hideFlags = c.hideFlags;
        map[c] = cc;
      }
      foreach (Transform child in source.transform.children) {
        if (child.gameObject.destroyed) continue;
        GameObject child_copy = CopyObjects(child.gameObject);
        child_copy.transform.Link(copy.transform);
      }
      return copy;
    }

    void CopyFields() {
      foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map)) {
        if (pair.Key is GameObject || pair.Key is Transform) continue;
        CopyInto(pair.Key, pair.Value);
      }
    }

    void CopyInto(object from, object to) {
      foreach (FieldInfo f in FieldsOf(from.GetType())) {
        object value = Copy(f.GetValue(from));
        if (value == Skip) continue;
        if (value == Share) {
          if (f.GetValue(to) == null) f.SetValue(to, f.GetValue(from));
          continue;
        }
        f.SetValue(to, value);
      }
    }

    object Copy(object value) {
      if (value == null) return null;
      if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
      if (value is string) return value;
      if (value is Delegate) return Skip;
      Type t = value.GetType();
      if (t.IsPrimitive || t.IsEnum) return value;
      if (t.IsValueType) {
        if (!HasReferences(t)) return value;
        foreach (FieldInfo f in FieldsOf(t)) {
          object v = Copy(f.GetValue(value));
          if (v != Skip && v != Share) f.SetValue(value, v);
        }
        return value;
      }
      // An object reached twice maps to one shared copy here; Unity serializes plain classes
      // inline, so each reference gets its own copy.
      if (copies.TryGetValue(value, out object done)) return done;
      if (t.IsArray) {
        var src = (Array)value;
        // Unity does not serialize multidimensional arrays; here they get a shallow Clone.
        if (src.Rank != 1) return src.Clone();
        Array arr = Array.CreateInstance(t.GetElementType(), src.Length);
        copies[value] = arr;
        for (int i = 0; i < src.Length; i++) {
          arr.SetValue(Resolve(Copy(src.GetValue(i)), src.GetValue(i)), i);
        }
        return arr;
      }
      if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
        var src = (IList)value;
        var list = (IList)Activator.CreateInstance(t, src.Count);
        copies[value] = list;
        foreach (object item in src) {
          list.Add(Resolve(Copy(item), item));
        }
        return list;
      }
      if (IsPlainSerializable(t)) {
        object copy = RuntimeHelpers.GetUninitializedObject(t);
        copies[value] = copy;
        foreach (FieldInfo f in FieldsOf(t)) {
          object original = f.GetValue(value);
          f.SetValue(copy, Resolve(Copy(original), original));
        }
        return copy;
      }
      // Non-serializable reference objects are shared with the source here, unless the copy's
      // constructor already set the field to a non-null value; Unity's Instantiate does not carry
      // them over.
      return Share;
    }

    static object Resolve(object copied, object original) {
      if (copied == Skip) return null;
      if (copied == Share) return original;
      return copied;
    }

    static FieldInfo[] FieldsOf(Type type) {
      if (fields_cache.TryGetValue(type, out FieldInfo[] found)) return found;
      var list = new List<FieldInfo>();
      for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
           && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) {
        foreach (FieldInfo f in t.GetFields(AnyInstance)) {
          // Every non-constant instance field is gathered, including private, readonly and
          // non-serialized ones; Unity's Instantiate copies only serialized fields.
          if (!f.IsLiteral) list.Add(f);
        }
      }
      found = list.ToArray();
      fields_cache[type] = found;
      return found;
    }

    static bool HasReferences(Type t) {
      if (refs_cache.TryGetValue(t, out bool has)) return has;
      has = false;
      foreach (FieldInfo f in FieldsOf(t)) {
        Type ft = f.FieldType;
        if (!ft.IsPrimitive && !ft.IsEnum && (!ft.IsValueType || HasReferences(ft))) has = true;
      }
      refs_cache[t] = has;
      return has;
    }

    static bool IsPlainSerializable(Type t) {
      if (plain_cache.TryGetValue(t, out bool plain)) return plain;
      plain = t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
              && !(t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.")));
      plain_cache[t] = plain;
      return plain;
    }
  }
}
