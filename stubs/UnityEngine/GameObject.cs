// Stand-in of the Unity engine: GameObject, a named, tagged, layered holder of components in the transform hierarchy.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    internal bool active_self = true;
    internal bool dont_destroy_on_load;
    internal Scene origin_scene;
    Transform transform_component;
    string tag_value = "Untagged";
    int layer_value;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name) {
      this.name = name;
      transform_component = new Transform();
      transform_component.Attach(this);
      components.Add(transform_component);
      Engine.RegisterGameObject(this);
    }

    public Transform transform { get { return transform_component; } }
    public GameObject gameObject { get { return this; } }

    public int layer {
      get { return layer_value; }
      set {
        if (value < 0 || value > 31) throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
        layer_value = value;
      }
    }

    public string tag {
      get { return tag_value; }
      // Any string is accepted as a tag here, and null or empty becomes "Untagged"; Unity rejects
      // a tag that is not defined in the project's tag list.
      set { tag_value = string.IsNullOrEmpty(value) ? "Untagged" : value; }
    }

    /// <summary>
    /// A plain string comparison here; Unity reports an error when the tag is not defined.
    /// </summary>
    public bool CompareTag(string tag) { return tag_value == tag; }

    public bool activeSelf { get { return active_self; } }

    public bool activeInHierarchy {
      get {
        if (destroyed) return false;
        Transform t = transform_component;
        while (t != null) {
          if (!t.gameObject.active_self) return false;
          t = t.parent;
        }
        return true;
      }
    }

    public bool isStatic { get; set; }

    public void SetActive(bool value) {
      if (active_self == value) return;
      bool was = activeInHierarchy;
      active_self = value;
      bool now = activeInHierarchy;
      if (was != now) Engine.HierarchyActiveChanged(this, now);
    }

    internal void MarkDontDestroyOnLoad() { dont_destroy_on_load = true; }

    #region Components
    public T AddComponent<T>() where T : Component {
      return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type componentType) {
      if (componentType == typeof(Transform)) return transform_component;
      if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract) {
        Debug.LogError("AddComponent asking for invalid type " + componentType.FullName);
        return null;
      }
      foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
        foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 }) {
          if (needed != null && GetComponent(needed) == null) AddComponent(needed);
        }
      }
      var comp = (Component)Activator.CreateInstance(componentType, true);
      AttachComponent(comp);
      Engine.ComponentAdded(comp);
      return comp;
    }

    internal void AttachComponent(Component comp) {
      comp.Attach(this);
      components.Add(comp);
    }

    public T GetComponent<T>() {
      foreach (Component c in components) {
        if (c is T && !c.destroyed) return (T)(object)c;
      }
      return default(T);
    }

    public Component GetComponent(Type type) {
      foreach (Component c in components) {
        if (type.IsInstanceOfType(c) && !c.destroyed) return c;
      }
      return null;
    }

    public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

    public T GetComponentInChildren<T>(bool includeInactive) {
      foreach (GameObject go in Subtree(includeInactive)) {
        T c = go.GetComponent<T>();
        if (c != null) return c;
      }
      return default(T);
    }

    public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

    public T[] GetComponentsInChildren<T>(bool includeInactive) {
      var list = new List<T>();
      GetComponentsInChildren(includeInactive, list);
      return list.ToArray();
    }

    public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) {
      results.Clear();
      foreach (GameObject go in Subtree(includeInactive)) {
        foreach (Component c in go.components) {
          if (c is T && !c.destroyed) results.Add((T)(object)c);
        }
      }
    }

    internal IEnumerable<GameObject> Subtree(bool includeInactive) {
      if (!includeInactive && !activeInHierarchy) yield break;
      var stack = new Stack<Transform>();
      stack.Push(transform_component);
      while (stack.Count > 0) {
        Transform t = stack.Pop();
        if (!includeInactive && !t.gameObject.active_self) continue;
        yield return t.gameObject;
        for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
      }
    }
    #endregion

    #region Find
    public static GameObject Find(string name) {
      if (string.IsNullOrEmpty(name)) return null;
      if (name.IndexOf('/') < 0) {
        foreach (GameObject go in Engine.SceneObjects()) {
          if (go.name == name && go.activeInHierarchy) return go;
        }
        return null;
      }
      bool from_root = name[0] == '/';
      string path = from_root ? name.Substring(1) : name;
      int slash = path.IndexOf('/');
      string first = slash < 0 ? path : path.Substring(0, slash);
      string rest = slash < 0 ? null : path.Substring(slash + 1);
      foreach (GameObject go in Engine.SceneObjects()) {
        if (go.name != first || !go.activeInHierarchy) continue;
        if (from_root && go.transform.parent != null) continue;
        if (rest == null) return go;
        Transform found = go.transform.FindPath(rest, true);
        if (found != null) return found.gameObject;
      }
      return null;
    }

    /// <summary>
    /// An undefined tag just gives an empty array here, whereas Unity throws for a tag that is not
    /// defined.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) {
      var list = new List<GameObject>();
      foreach (GameObject go in Engine.SceneObjects()) {
        if (go.tag_value == tag && go.activeInHierarchy) list.Add(go);
      }
      return list.ToArray();
    }
    #endregion
  }
}
