// Stand-in of the Unity engine: the player loop (lifecycle messages, coroutines, Invoke, end-of-frame destroy and scene load), driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
  public static class Engine {
    sealed class Callbacks {
      public MethodInfo awake, start, update, fixed_update, late_update, on_enable, on_disable, on_destroy;
    }

    sealed class InvokeEntry {
      public MonoBehaviour owner;
      public string method;
      public float due;
      public bool cancelled;
    }

    sealed class PendingDestroy {
      public Object obj;
      public float due;
    }

    const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    static readonly Dictionary<Type, Callbacks> callbacks_cache = new Dictionary<Type, Callbacks>();
    static readonly Dictionary<(Type, string), MethodInfo[]> methods_cache = new Dictionary<(Type, string), MethodInfo[]>();

    static readonly List<GameObject> objects = new List<GameObject>();
    static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
    static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();

    internal static int asset_mode;
    static bool deferring;
    static readonly List<GameObject> deferred = new List<GameObject>();
    static readonly HashSet<GameObject> deferred_set = new HashSet<GameObject>();
    static bool in_frame;

    #region Host API
    public static void Reset() {
      coroutines.Clear();
      invokes.Clear();
      destroys.Clear();
      foreach (GameObject go in objects) MarkDestroyed(go);
      objects.Clear();
      behaviours.Clear();
      deferred.Clear();
      deferred_set.Clear();
      asset_mode = 0;
      deferring = false;
      in_frame = false;
      Resources.ResetAll();
      SceneManager.ResetAll();
      Time.ResetAll();
      Input.ResetAll();
      PlayerPrefs.ResetAll();
      Screen.ResetAll();
      Application.ResetAll();
      QualitySettings.ResetAll();
      Physics.ResetAll();
    }

    public static void Frame(float dt) {
      in_frame = true;
      try {
        Time.BeginFrame(dt);
        Input.BeginFrame();
        RunPendingStarts();
        while (Time.BeginFixedStep()) {
          SendToStarted(cb => cb.fixed_update);
          Physics.Simulate(Time.fixedDeltaTime);
          ResumeCoroutines(Coroutine.Wait.FixedUpdate);
          Time.EndFixedStep();
        }
        RunPendingStarts();
        SendToStarted(cb => cb.update);
        ResumeCoroutines(Coroutine.Wait.Frame);
        RunInvokes();
        SendToStarted(cb => cb.late_update);
        ResumeCoroutines(Coroutine.Wait.EndOfFrame);
        // Destruction happens here, after the end-of-frame coroutines; Unity finishes pending
        // destroys after the Update loop but before rendering, so before WaitForEndOfFrame
        // resumes.
        RunDestroys();
        SceneManager.RunPendingLoad();
        PlayerPrefs.FlushIfDirty();
        Compact();
      } finally {
        Time.EndFixedStep();
        in_frame = false;
      }
    }

    public static bool Dispatch(GameObject go, string method, object arg) {
      if (!go || go.isAsset || !go.activeInHierarchy) return false;
      bool received = false;
      foreach (Component c in go.components.ToArray()) {
        var mb = c as MonoBehaviour;
        if (!mb) continue;
        CallMethod(mb, method, arg, out bool found);
        if (found) received = true;
      }
      return received;
    }

    internal static void SendApplicationQuit() { SendToAll("OnApplicationQuit", null); }

    // The host: the device sends the game to the background (focus lost, then paused) or brings it back (resumed, then focused).
    public static void SendApplicationPause(bool paused) {
      if (paused) SendToAll("OnApplicationFocus", false);
      SendToAll("OnApplicationPause", paused);
      if (!paused) SendToAll("OnApplicationFocus", true);
    }

    internal static bool InFrame { get { return in_frame; } }
    #endregion

    #region Registry
    internal static void RegisterGameObject(GameObject go) {
      if (go.asset_flag) return;
      go.origin_scene = SceneManager.SceneForNewObjects();
      objects.Add(go);
      if (deferring) Defer(go);
    }

    internal static IEnumerable<GameObject> SceneObjects() {
      for (int i = 0; i < objects.Count; i++) {
        if (!objects[i].destroyed) yield return objects[i];
      }
    }

    internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive) {
      bool want_objects = type.IsAssignableFrom(typeof(GameObject));
      foreach (GameObject go in SceneObjects()) {
        if (!includeInactive && !go.activeInHierarchy) continue;
        if (want_objects) {
          yield return go;
          continue;
        }
        foreach (Component c in go.components) {
          if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
        }
      }
    }

    static void Defer(GameObject go) {
      if (deferred_set.Add(go)) deferred.Add(go);
    }

    static void Compact() {
      objects.RemoveAll(o => o.destroyed);
      behaviours.RemoveAll(b => b.IsDestroyed());
    }
    #endregion

    #region Lifecycle
    internal static void ComponentAdded(Component comp) {
      var mb = comp as MonoBehaviour;
      if (mb == null || comp.isAsset) return;
      behaviours.Add(mb);
      if (!comp.gameObject.activeInHierarchy) return;
      if (deferring) Defer(comp.gameObject);
      else Activate(mb);
    }

    internal static void CloneCreated(GameObject root) {
      if (root.isAsset) return;
      var list = new List<GameObject>(root.Subtree(true));
      foreach (GameObject go in list) {
        foreach (Component c in go.components) {
          if (c is MonoBehaviour mb) behaviours.Add(mb);
        }
      }
      if (!root.activeInHierarchy) return;
      if (deferring) {
        foreach (GameObject go in list) Defer(go);
      } else ActivateSubtree(root);
    }

    internal static void HierarchyActiveChanged(GameObject go, bool active) {
      if (go.isAsset) return;
      if (active) {
        if (deferring) {
          foreach (GameObject g in go.Subtree(false)) Defer(g);
        } else ActivateSubtree(go);
      } else DeactivateSubtree(go);
    }

    internal static void BehaviourEnabledChanged(Behaviour b) {
      var mb = b as MonoBehaviour;
      if (mb == null || mb.isAsset || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
      if (mb.enabled_value && !mb.enable_called) Enable(mb);
      else if (!mb.enabled_value && mb.enable_called) Disable(mb);
    }

    static void Enable(MonoBehaviour mb) {
      mb.enable_called = true;
      Call(mb, CallbacksOf(mb).on_enable, null);
    }

    static void Disable(MonoBehaviour mb) {
      mb.enable_called = false;
      Call(mb, CallbacksOf(mb).on_disable, null);
    }

    static void Activate(MonoBehaviour mb) {
      if (!mb.awoken) {
        mb.awoken = true;
        Call(mb, CallbacksOf(mb).awake, null);
      }
      if (mb && mb.enabled_value && !mb.enable_called && mb.gameObject.activeInHierarchy) Enable(mb);
    }

    static void ActivateSubtree(GameObject root) {
      foreach (GameObject go in new List<GameObject>(root.Subtree(false))) {
        foreach (Component c in go.components.ToArray()) {
          if (c is MonoBehaviour mb && mb && go.activeInHierarchy) Activate(mb);
        }
      }
    }

    static void DeactivateSubtree(GameObject root) {
      foreach (GameObject go in new List<GameObject>(root.Subtree(true))) {
        foreach (Component c in go.components.ToArray()) {
          if (!(c is MonoBehaviour mb) || !mb) continue;
          StopCoroutines(mb, co => true);
          if (mb.enable_called) Disable(mb);
        }
      }
    }

    internal static void BuildDeferred(Action build) {
      deferring = true;
      deferred.Clear();
      deferred_set.Clear();
      try {
        build();
      } catch (Exception e) {
        Report(e);
      } finally {
        deferring = false;
      }
      var list = new List<GameObject>(deferred);
      deferred.Clear();
      deferred_set.Clear();
      // Every built object's Awake runs before any OnEnable, while Unity calls each script's
      // OnEnable right after its own Awake.
      foreach (GameObject go in list) {
        foreach (Component c in go.components.ToArray()) {
          if (c is MonoBehaviour mb && mb && !mb.awoken && go.activeInHierarchy) {
            mb.awoken = true;
            Call(mb, CallbacksOf(mb).awake, null);
          }
        }
      }
      foreach (GameObject go in list) {
        foreach (Component c in go.components.ToArray()) {
          if (c is MonoBehaviour mb && mb && mb.awoken && mb.enabled_value && !mb.enable_called && go.activeInHierarchy) Enable(mb);
        }
      }
    }

    static void RunPendingStarts() {
      foreach (MonoBehaviour mb in behaviours.ToArray()) {
        if (mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
        mb.started = true;
        Callbacks cb = CallbacksOf(mb);
        if (cb.start == null) continue;
        object result = Call(mb, cb.start, null);
        if (result is IEnumerator routine && mb) StartCoroutine(mb, routine);
      }
    }

    static void SendToStarted(Func<Callbacks, MethodInfo> pick) {
      foreach (MonoBehaviour mb in behaviours.ToArray()) {
        MethodInfo m = pick(CallbacksOf(mb));
        if (m != null && mb.started && mb.isActiveAndEnabled) Call(mb, m, null);
      }
    }

    static void SendToAll(string method, object arg) {
      foreach (MonoBehaviour mb in behaviours.ToArray()) {
        if (!mb || !mb.awoken || !mb.gameObject.activeInHierarchy) continue;
        CallMethod(mb, method, arg, out bool found);
      }
    }
    #endregion

    #region Destroy
    internal static void ScheduleDestroy(Object obj, float t) {
      destroys.Add(new PendingDestroy { obj = obj, due = t > 0f ? Time.time + t : float.NegativeInfinity });
    }

    static void RunDestroys() {
      for (int pass = 0; pass < 8; pass++) {
        var due = new List<PendingDestroy>();
        foreach (PendingDestroy d in destroys) {
          if (d.due <= Time.time) due.Add(d);
        }
        if (due.Count == 0) return;
        foreach (PendingDestroy d in due) destroys.Remove(d);
        foreach (PendingDestroy d in due) DestroyNow(d.obj);
      }
    }

    internal static void DestroyNow(Object obj) {
      if (!obj) return;
      if (obj is GameObject go) DestroyGameObject(go);
      else if (obj is Component c) DestroyComponent(c);
      else obj.destroyed = true;
    }

    static void DestroyGameObject(GameObject root) {
      var list = new List<GameObject>(root.Subtree(true));
      foreach (GameObject go in list) {
        foreach (Component c in go.components.ToArray()) {
          if (c is MonoBehaviour mb && !mb.destroyed && mb.enable_called) Disable(mb);
        }
      }
      foreach (GameObject go in list) {
        foreach (Component c in go.components.ToArray()) {
          if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Call(mb, CallbacksOf(mb).on_destroy, null);
        }
      }
      foreach (GameObject go in list) MarkDestroyed(go);
      if (root.transform.parent != null) root.transform.Link(null);
    }

    static void MarkDestroyed(GameObject go) {
      go.destroyed = true;
      foreach (Component c in go.components) {
        c.destroyed = true;
        if (c is MonoBehaviour mb) Forget(mb);
      }
    }

    static void DestroyComponent(Component c) {
      if (c is MonoBehaviour mb) {
        if (mb.enable_called) Disable(mb);
        if (mb.awoken && !mb.destroyed) Call(mb, CallbacksOf(mb).on_destroy, null);
        Forget(mb);
      }
      c.destroyed = true;
      if (c.gameObject != null) c.gameObject.components.Remove(c);
    }

    static void Forget(MonoBehaviour mb) {
      StopCoroutines(mb, co => true);
      foreach (InvokeEntry e in invokes) {
        if (e.owner == (object)mb) e.cancelled = true;
      }
    }
    #endregion

    #region Coroutines
    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
      if (routine == null) {
        Debug.LogError("StartCoroutine: the routine is null");
        return null;
      }
      if (!owner || !owner.gameObject.activeInHierarchy) {
        Debug.LogError("Coroutine couldn't be started because the game object '" + (owner ? owner.name : "null") + "' is inactive!");
        return null;
      }
      var co = new Coroutine(owner, routine);
      coroutines.Add(co);
      Step(co);
      return co;
    }

    internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match) {
      foreach (Coroutine co in coroutines) {
        if (co.owner == (object)owner && !co.done && match(co)) co.done = true;
      }
    }

    static void Step(Coroutine co) {
      while (!co.done) {
        IEnumerator top = co.stack.Peek();
        bool moved;
        try {
          moved = top.MoveNext();
        } catch (Exception e) {
          Report(e);
          co.done = true;
          return;
        }
        if (co.done) return;
        if (!moved) {
          co.stack.Pop();
          if (co.stack.Count == 0) {
            co.done = true;
            ResumeWaiters(co);
          }
          continue;
        }
        object y = top.Current;
        co.wait_frame = Time.frameCount;
        if (y is CustomYieldInstruction custom) {
          if (!KeepWaiting(co, custom)) continue;
          co.wait = Coroutine.Wait.Custom;
          co.wait_object = custom;
          return;
        }
        if (y is IEnumerator nested) {
          co.stack.Push(nested);
          continue;
        }
        if (y is Coroutine other) {
          co.wait = Coroutine.Wait.Coroutine;
          co.wait_object = other;
          return;
        }
        if (y is WaitForSeconds seconds) {
          co.wait = Coroutine.Wait.Seconds;
          co.wait_until = Time.time + seconds.m_Seconds;
          return;
        }
        if (y is WaitForEndOfFrame) {
          co.wait = Coroutine.Wait.EndOfFrame;
          return;
        }
        if (y is WaitForFixedUpdate) {
          co.wait = Coroutine.Wait.FixedUpdate;
          return;
        }
        if (y is AsyncOperation op && op.isDone) continue;
        co.wait = Coroutine.Wait.Frame;
        return;
      }
    }

    static void ResumeWaiters(Coroutine finished) {
      foreach (Coroutine co in coroutines.ToArray()) {
        if (co.done || co.wait != Coroutine.Wait.Coroutine || co.wait_object != finished) continue;
        if (!co.owner || !co.owner.gameObject.activeInHierarchy) continue;
        co.wait = Coroutine.Wait.None;
        co.wait_object = null;
        Step(co);
      }
    }

    static bool KeepWaiting(Coroutine co, CustomYieldInstruction custom) {
      try {
        return custom.keepWaiting;
      } catch (Exception e) {
        Report(e);
        co.done = true;
        return true;
      }
    }

    static void ResumeCoroutines(Coroutine.Wait phase) {
      foreach (Coroutine co in coroutines.ToArray()) {
        if (co.done) continue;
        if (!co.owner || !co.owner.gameObject.activeInHierarchy) {
          co.done = true;
          continue;
        }
        bool next_frame = phase == Coroutine.Wait.Frame && Time.frameCount > co.wait_frame;
        bool ready;
        switch (co.wait) {
          case Coroutine.Wait.Frame:
            ready = next_frame;
            break;
          case Coroutine.Wait.Seconds:
            ready = next_frame && Time.time >= co.wait_until;
            break;
          case Coroutine.Wait.Custom:
            ready = next_frame && !KeepWaiting(co, (CustomYieldInstruction)co.wait_object);
            break;
          case Coroutine.Wait.Coroutine:
            ready = next_frame && ((Coroutine)co.wait_object).done;
            break;
          default:
            ready = co.wait == phase;
            break;
        }
        if (ready && !co.done) {
          co.wait = Coroutine.Wait.None;
          co.wait_object = null;
          Step(co);
        }
      }
      coroutines.RemoveAll(c => c.done);
    }
    #endregion

    #region Invoke
    internal static void AddInvoke(MonoBehaviour owner, string method, float time) {
      invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
    }

    static void RunInvokes() {
      foreach (InvokeEntry e in invokes.ToArray()) {
        if (e.cancelled || Time.time < e.due) continue;
        e.cancelled = true;
        if (!e.owner) continue;
        CallMethod(e.owner, e.method, null, out bool found);
        if (!found) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
      }
      invokes.RemoveAll(e => e.cancelled);
    }
    #endregion

    #region Reflection
    static Callbacks CallbacksOf(MonoBehaviour mb) {
      Type type = mb.GetType();
      if (callbacks_cache.TryGetValue(type, out Callbacks cb)) return cb;
      cb = new Callbacks {
        awake = FindCallback(type, "Awake"),
        start = FindCallback(type, "Start"),
        update = FindCallback(type, "Update"),
        fixed_update = FindCallback(type, "FixedUpdate"),
        late_update = FindCallback(type, "LateUpdate"),
        on_enable = FindCallback(type, "OnEnable"),
        on_disable = FindCallback(type, "OnDisable"),
        on_destroy = FindCallback(type, "OnDestroy"),
      };
      callbacks_cache[type] = cb;
      return cb;
    }

    static MethodInfo FindCallback(Type type, string name) {
      foreach (MethodInfo m in MethodsNamed(type, name)) {
        if (m.GetParameters().Length == 0) return m;
      }
      return null;
    }

    static MethodInfo[] MethodsNamed(Type type, string name) {
      if (methods_cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
      var list = new List<MethodInfo>();
      for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
        foreach (MethodInfo m in t.GetMethods(AnyInstance)) {
          if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
        }
      }
      found = list.ToArray();
      methods_cache[(type, name)] = found;
      return found;
    }

    internal static object CallMethod(MonoBehaviour target, string name, object arg, out bool found) {
      MethodInfo[] methods = MethodsNamed(target.GetType(), name);
      MethodInfo pick = null;
      if (arg != null) {
        foreach (MethodInfo m in methods) {
          ParameterInfo[] ps = m.GetParameters();
          if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) { pick = m; break; }
        }
      }
      if (pick == null) {
        foreach (MethodInfo m in methods) {
          if (m.GetParameters().Length == 0) { pick = m; break; }
        }
      }
      if (pick == null && arg == null) {
        foreach (MethodInfo m in methods) {
          if (m.GetParameters().Length == 1) { pick = m; break; }
        }
      }
      found = pick != null;
      if (pick == null) return null;
      ParameterInfo[] pars = pick.GetParameters();
      object[] args = null;
      if (pars.Length == 1) {
        Type pt = pars[0].ParameterType;
        args = new object[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
      }
      return Call(target, pick, args);
    }

    static object Call(MonoBehaviour target, MethodInfo m, object[] args) {
      if (m == null) return null;
      try {
        return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
      } catch (Exception e) {
        Report(e);
        return null;
      }
    }

    internal static void Report(Exception e) {
      Debug.LogException(e);
    }
    #endregion
  }
}
