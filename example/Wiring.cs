using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Fills what a Unity scene file would hold: every serialized reference that nothing set gets an object of its type,
// named after the field (a blank placeholder where art would be); objects already named so are reused.
public static class Wiring {
  /// <summary>
  /// Name to object, holding the first object made by Add with is_named set; Named looks here
  /// first, so a field whose name matches such an object gets that object.
  /// </summary>
  public static Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
  /// <summary>
  /// Every object FillObject has entered; it keeps objects that refer to each other from being
  /// filled twice or recursing forever.
  /// </summary>
  static HashSet<object> filled = new HashSet<object>();

  public static void Reset() {
    named.Clear();
    filled.Clear();
  }

  /// <summary>
  /// A later Add under a name already taken still creates the object, but the registry keeps
  /// pointing at the first one.
  /// </summary>
  public static GameObject Add(string name, Transform parent, bool is_named = true) {
    var go = new GameObject(name);
    if (parent != null) {
      go.transform.SetParent(parent, false);
    }
    if (is_named && !named.ContainsKey(name)) {
      named[name] = go;
    }
    return go;
  }

  public static void Fill(GameObject root) {
    // The true argument includes inactive children, so disabled parts of the hierarchy are filled
    // too.
    foreach (var c in root.GetComponentsInChildren<Component>(true)) {
      FillObject(c, c.gameObject);
    }
  }

  /// <summary>
  /// Follows Unity's serialization rule: public or marked SerializeField, and not static, readonly,
  /// const or NonSerialized.
  /// </summary>
  static bool IsSerialized(FieldInfo f) {
    if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) {
      return false;
    }
    return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
  }

  static void FillObject(object obj, GameObject owner) {
    if (obj == null || !filled.Add(obj)) {
      return;
    }
    var t = obj.GetType();
    // Types from the engine's own assembly, such as Transform or Renderer, are not walked; only
    // game types get their fields filled.
    if (t.Assembly == typeof(GameObject).Assembly) {
      return;
    }
    // DeclaredOnly at each level of the base chain reaches private fields of base classes. For B :
    // A : MonoBehaviour, B's fields come first, then A's, and MonoBehaviour's own fields are never
    // touched.
    for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
      foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
        if (!IsSerialized(f)) {
          continue;
        }
        var value = f.GetValue(obj);
        // A null field of exactly the object's own type stays null, so a self-referencing type
        // does not spawn an endless chain of new instances.
        if (value == null && f.FieldType == obj.GetType()) {
          continue;
        }
        var made = Value(f.FieldType, f.Name, value, owner);
        // The field is written only when Value returned a different object; an existing array or
        // live reference comes back as itself.
        if (!ReferenceEquals(made, value)) {
          f.SetValue(obj, made);
        }
      }
    }
  }

  static object Value(Type type, string name, object value, GameObject owner) {
    if (type == typeof(string)) {
      return value ?? string.Empty;
    }
    // A null array gets one slot if its element type is fillable, else none. For example, a null
    // Collider[] field named wheels becomes a one-element array holding a placeholder named
    // wheels_0.
    if (type.IsArray) {
      var et = type.GetElementType();
      var arr = value as Array;
      if (arr == null) {
        arr = Array.CreateInstance(et, Fillable(et) ? 1 : 0);
      }
      for (int i = 0; i < arr.Length; i++) {
        arr.SetValue(Value(et, name + "_" + i, arr.GetValue(i), owner), i);
      }
      return arr;
    }
    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
      return value ?? Activator.CreateInstance(type);
    }
    if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
      // The bool cast is false for a destroyed engine object, so a destroyed reference is replaced
      // like a null one. A live component is filled with its own GameObject as owner.
      if (value != null && (UnityEngine.Object)value) {
        FillObject(value, value is Component c ? c.gameObject : owner);
        return value;
      }
      return Placeholder(type, name, owner);
    }
    if (Fillable(type)) {
      if (value == null) {
        // The true argument allows a non-public parameterless constructor.
        value = Activator.CreateInstance(type, true);
      }
      FillObject(value, owner);
      return value;
    }
    return value;
  }

  static bool Fillable(Type t) {
    if (typeof(UnityEngine.Object).IsAssignableFrom(t)) {
      return true;
    }
    // Plain classes qualify only when marked Serializable, come from neither the engine nor the
    // core library, and have a public parameterless constructor.
    return t.IsClass && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
      && t.Assembly != typeof(GameObject).Assembly && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null;
  }

  static object Placeholder(Type type, string name, GameObject owner) {
    if (type == typeof(GameObject)) {
      return Named(name, owner, true);
    }
    if (typeof(Component).IsAssignableFrom(type)) {
      // A Renderer field gets no extra MeshRenderer here, so the one added below is the only
      // renderer on the object.
      GameObject go = Named(name, owner, !typeof(Renderer).IsAssignableFrom(type));
      var c = go.GetComponent(type);
      if (c == null) {
        c = go.AddComponent(Concrete(type));
      }
      var audio = c as AudioSource;
      if (audio != null && audio.clip == null) {
        // A blank clip of 44100 samples, one channel, at 44100 per second: one second long.
        audio.clip = AudioClip.Create(name, 44100, 1, 44100, false);
      }
      FillObject(c, go);
      return c;
    }
    if (type == typeof(Texture) || type == typeof(Texture2D)) {
      return new Texture2D(4, 4) { name = name };
    }
    if (type == typeof(AudioClip)) {
      return AudioClip.Create(name, 44100, 1, 44100, false);
    }
    if (type == typeof(Material)) {
      return new Material(Shader.Find("Standard")) { name = name };
    }
    var o = (UnityEngine.Object)Activator.CreateInstance(type, true);
    o.name = name;
    return o;
  }

  // An object already named so, else a new child of the owner, with a renderer on request.
  static GameObject Named(string name, GameObject owner, bool with_renderer) {
    GameObject go;
    if (!named.TryGetValue(name, out go)) {
      // New children are not registered, so same-named fields on different owners each get their
      // own object.
      go = Add(name, owner.transform, false);
      if (with_renderer) {
        go.AddComponent<MeshRenderer>();
      }
    }
    return go;
  }

  /// <summary>
  /// Maps abstract engine types to ones AddComponent can create; a Collider field, for example,
  /// gets a BoxCollider.
  /// </summary>
  static Type Concrete(Type t) {
    if (t == typeof(Renderer)) return typeof(MeshRenderer);
    if (t == typeof(Collider)) return typeof(BoxCollider);
    if (t == typeof(Behaviour)) return typeof(MonoBehaviour);
    if (t == typeof(Component)) return typeof(Transform);
    return t;
  }
}
