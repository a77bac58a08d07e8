// Stand-in of the Unity engine: Component and Behaviour, the parts a GameObject is made of.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class Component : Object {
    GameObject game_object;
    Transform transform_cached;

    internal void Attach(GameObject go) {
      game_object = go;
      transform_cached = go.transform ?? this as Transform;
    }

    public GameObject gameObject { get { return game_object; } }
    public Transform transform { get { return transform_cached; } }

    internal override string GetObjectName() { return game_object != null ? game_object.name : base.GetObjectName(); }

    internal override void SetObjectName(string value) {
      if (game_object != null) game_object.name = value;
      else base.SetObjectName(value);
    }

    public override bool isAsset { get { return game_object != null ? game_object.isAsset : asset_flag; } }

    internal override bool IsDestroyed() { return destroyed || (game_object != null && game_object.destroyed); }

    public string tag {
      get { return game_object.tag; }
      set { game_object.tag = value; }
    }

    public bool CompareTag(string tag) { return game_object.CompareTag(tag); }

    public T GetComponent<T>() { return game_object.GetComponent<T>(); }
    public Component GetComponent(Type type) { return game_object.GetComponent(type); }
    public Component GetComponent(string type) { return game_object.GetComponent(type); }
    public bool TryGetComponent<T>(out T component) { return game_object.TryGetComponent(out component); }
    public T[] GetComponents<T>() { return game_object.GetComponents<T>(); }
    public void GetComponents<T>(List<T> results) { game_object.GetComponents(results); }
    public Component[] GetComponents(Type type) { return game_object.GetComponents(type); }
    public T GetComponentInChildren<T>() { return game_object.GetComponentInChildren<T>(false); }
    public T GetComponentInChildren<T>(bool includeInactive) { return game_object.GetComponentInChildren<T>(includeInactive); }
    public Component GetComponentInChildren(Type type) { return game_object.GetComponentInChildren(type, false); }
    public Component GetComponentInChildren(Type type, bool includeInactive) { return game_object.GetComponentInChildren(type, includeInactive); }
    public T[] GetComponentsInChildren<T>() { return game_object.GetComponentsInChildren<T>(false); }
    public T[] GetComponentsInChildren<T>(bool includeInactive) { return game_object.GetComponentsInChildren<T>(includeInactive); }
    public void GetComponentsInChildren<T>(List<T> results) { game_object.GetComponentsInChildren(false, results); }
    public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { game_object.GetComponentsInChildren(includeInactive, results); }
    public Component[] GetComponentsInChildren(Type type) { return game_object.GetComponentsInChildren(type, false); }
    public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return game_object.GetComponentsInChildren(type, includeInactive); }
    public T GetComponentInParent<T>() { return game_object.GetComponentInParent<T>(); }
    public Component GetComponentInParent(Type type) { return game_object.GetComponentInParent(type); }
    public T[] GetComponentsInParent<T>() { return game_object.GetComponentsInParent<T>(false); }
    public T[] GetComponentsInParent<T>(bool includeInactive) { return game_object.GetComponentsInParent<T>(includeInactive); }

    public void SendMessage(string methodName) { game_object.SendMessage(methodName); }
    public void SendMessage(string methodName, object value) { game_object.SendMessage(methodName, value); }
    public void SendMessage(string methodName, SendMessageOptions options) { game_object.SendMessage(methodName, options); }
    public void SendMessage(string methodName, object value, SendMessageOptions options) { game_object.SendMessage(methodName, value, options); }
    public void SendMessageUpwards(string methodName) { game_object.SendMessageUpwards(methodName); }
    public void SendMessageUpwards(string methodName, object value) { game_object.SendMessageUpwards(methodName, value); }
    public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { game_object.SendMessageUpwards(methodName, value, options); }
    public void BroadcastMessage(string methodName) { game_object.BroadcastMessage(methodName); }
    public void BroadcastMessage(string methodName, object parameter) { game_object.BroadcastMessage(methodName, parameter); }
    public void BroadcastMessage(string methodName, SendMessageOptions options) { game_object.BroadcastMessage(methodName, options); }
    public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { game_object.BroadcastMessage(methodName, parameter, options); }
  }

  public class Behaviour : Component {
    internal bool enabled_value = true;

    public bool enabled {
      get { return enabled_value; }
      set {
        if (enabled_value == value) return;
        enabled_value = value;
        Engine.BehaviourEnabledChanged(this);
      }
    }

    public bool isActiveAndEnabled {
      get { return enabled_value && !IsDestroyed() && gameObject != null && gameObject.activeInHierarchy; }
    }
  }
}
