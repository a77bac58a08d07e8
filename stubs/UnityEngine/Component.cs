// Stand-in of the Unity engine: Component and Behaviour, the parts a GameObject is made of.

namespace UnityEngine {
  public class Component : Object {
    GameObject game_object;
    Transform transform_cached;

    internal void Attach(GameObject go) {
      game_object = go;
      transform_cached = go.transform ?? this as Transform;
    }

    /// <summary>
    /// Still returns the object after the component is destroyed, where Unity throws a
    /// MissingReferenceException.
    /// </summary>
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
    public T GetComponentInChildren<T>(bool includeInactive) { return game_object.GetComponentInChildren<T>(includeInactive); }
    public T[] GetComponentsInChildren<T>() { return game_object.GetComponentsInChildren<T>(false); }
    public T[] GetComponentsInChildren<T>(bool includeInactive) { return game_object.GetComponentsInChildren<T>(includeInactive); }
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
