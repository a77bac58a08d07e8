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

    public GameObject(string name, params Type[] components) : this(name) {
      foreach (Type t in components) AddComponent(t);
    }

    public Transform transform { get { return transform_component; } }
    public GameObject gameObject { get { return this; } }

    public Scene scene { get { return dont_destroy_on_load ? Scene.DontDestroyOnLoadScene : origin_scene; } }

    public int layer {
      get { return layer_value; }
      set {
        if (value < 0 || value > 31) throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
        layer_value = value;
      }
    }

    public string tag {
      get { return tag_value; }
      set { tag_value = string.IsNullOrEmpty(value) ? "Untagged" : value; }
    }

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

    [Obsolete("use activeSelf / activeInHierarchy")]
    public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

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

    public Component GetComponent(string type) {
      foreach (Component c in components) {
        if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
      }
      return null;
    }

    public bool TryGetComponent<T>(out T component) {
      component = GetComponent<T>();
      return component != null;
    }

    public T[] GetComponents<T>() {
      var list = new List<T>();
      GetComponents(list);
      return list.ToArray();
    }

    public void GetComponents<T>(List<T> results) {
      results.Clear();
      foreach (Component c in components) {
        if (c is T && !c.destroyed) results.Add((T)(object)c);
      }
    }

    public Component[] GetComponents(Type type) {
      var list = new List<Component>();
      foreach (Component c in components) {
        if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
      }
      return list.ToArray();
    }

    public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

    public T GetComponentInChildren<T>(bool includeInactive) {
      foreach (GameObject go in Subtree(includeInactive)) {
        T c = go.GetComponent<T>();
        if (c != null) return c;
      }
      return default(T);
    }

    public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

    public Component GetComponentInChildren(Type type, bool includeInactive) {
      foreach (GameObject go in Subtree(includeInactive)) {
        Component c = go.GetComponent(type);
        if (c != null) return c;
      }
      return null;
    }

    public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

    public T[] GetComponentsInChildren<T>(bool includeInactive) {
      var list = new List<T>();
      GetComponentsInChildren(includeInactive, list);
      return list.ToArray();
    }

    public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

    public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) {
      results.Clear();
      foreach (GameObject go in Subtree(includeInactive)) {
        foreach (Component c in go.components) {
          if (c is T && !c.destroyed) results.Add((T)(object)c);
        }
      }
    }

    public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

    public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
      var list = new List<Component>();
      foreach (GameObject go in Subtree(includeInactive)) {
        foreach (Component c in go.components) {
          if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
        }
      }
      return list.ToArray();
    }

    public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

    public T GetComponentInParent<T>(bool includeInactive) {
      for (Transform t = transform_component; t != null; t = t.parent) {
        if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
        T c = t.gameObject.GetComponent<T>();
        if (c != null) return c;
      }
      return default(T);
    }

    public Component GetComponentInParent(Type type) {
      for (Transform t = transform_component; t != null; t = t.parent) {
        if (!t.gameObject.activeInHierarchy) continue;
        Component c = t.gameObject.GetComponent(type);
        if (c != null) return c;
      }
      return null;
    }

    public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

    public T[] GetComponentsInParent<T>(bool includeInactive) {
      var list = new List<T>();
      for (Transform t = transform_component; t != null; t = t.parent) {
        if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
        foreach (Component c in t.gameObject.components) {
          if (c is T && !c.destroyed) list.Add((T)(object)c);
        }
      }
      return list.ToArray();
    }

    // This object and its descendants, depth first (only the active ones unless includeInactive).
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

    #region Messages
    public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
    public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
    public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

    public void SendMessage(string methodName, object value, SendMessageOptions options) {
      bool received = Engine.Dispatch(this, methodName, value);
      if (!received && options == SendMessageOptions.RequireReceiver) {
        Debug.LogError("SendMessage " + methodName + " has no receiver!");
      }
    }

    public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
    public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }

    public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
      bool received = false;
      for (Transform t = transform_component; t != null; t = t.parent) {
        if (Engine.Dispatch(t.gameObject, methodName, value)) received = true;
      }
      if (!received && options == SendMessageOptions.RequireReceiver) {
        Debug.LogError("SendMessage " + methodName + " has no receiver!");
      }
    }

    public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
    public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
    public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

    public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
      bool received = false;
      foreach (GameObject go in new List<GameObject>(Subtree(false))) {
        if (Engine.Dispatch(go, methodName, parameter)) received = true;
      }
      if (!received && options == SendMessageOptions.RequireReceiver) {
        Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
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

    public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

    public static GameObject FindGameObjectWithTag(string tag) {
      foreach (GameObject go in Engine.SceneObjects()) {
        if (go.tag_value == tag && go.activeInHierarchy) return go;
      }
      return null;
    }

    public static GameObject[] FindGameObjectsWithTag(string tag) {
      var list = new List<GameObject>();
      foreach (GameObject go in Engine.SceneObjects()) {
        if (go.tag_value == tag && go.activeInHierarchy) list.Add(go);
      }
      return list.ToArray();
    }
    #endregion
  }

  public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
