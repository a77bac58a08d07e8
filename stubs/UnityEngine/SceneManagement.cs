// Stand-in of the Unity engine: scenes, registered by the host as build functions and loaded at the end of a frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
  /// <summary>
  /// Only Single is defined here, while Unity's LoadSceneMode also has Additive.
  /// </summary>
  public enum LoadSceneMode { Single = 0 }

  public struct Scene {
    readonly string scene_name;
    readonly int build_index;
    readonly int scene_handle;

    internal Scene(string name, int buildIndex, int handle) {
      scene_name = name;
      build_index = buildIndex;
      scene_handle = handle;
    }

    public string name { get { return scene_name; } }
    public int buildIndex { get { return scene_handle == 0 ? -1 : build_index; } }

    public bool IsValid() { return scene_handle != 0; }

    public override bool Equals(object other) { return other is Scene s && s.scene_handle == scene_handle; }
    public override int GetHashCode() { return scene_handle; }
    public static bool operator ==(Scene a, Scene b) { return a.scene_handle == b.scene_handle; }
    public static bool operator !=(Scene a, Scene b) { return a.scene_handle != b.scene_handle; }
  }

  public static class SceneManager {
    sealed class PendingLoad {
      public int index;
      public LoadSceneMode mode;
      public AsyncOperation operation;
    }

    static readonly List<string> names = new List<string>();
    static readonly List<Action> builds = new List<Action>();
    static readonly List<Scene> loaded = new List<Scene>();
    static readonly List<PendingLoad> pending = new List<PendingLoad>();
    static Scene active;
    static Scene building;
    static int next_handle = 1;

    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

    public static void RegisterScene(string name, Action build) {
      names.Add(name);
      builds.Add(build);
    }

    public static Scene GetActiveScene() { return active; }

    public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
    public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
    public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(IndexOf(sceneName), mode); }
    public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(sceneBuildIndex, mode); }

    static int IndexOf(string sceneName) {
      int index = names.IndexOf(sceneName);
      if (index < 0) {
        string bare = System.IO.Path.GetFileNameWithoutExtension(sceneName ?? string.Empty);
        index = names.IndexOf(bare);
      }
      return index;
    }

    static AsyncOperation Queue(int index, LoadSceneMode mode) {
      if (index < 0 || index >= names.Count) {
        Debug.LogError("Scene couldn't be loaded because it has not been added to the build settings (index " + index + ").");
        return null;
      }
      var op = new AsyncOperation { isDone = false };
      pending.Add(new PendingLoad { index = index, mode = mode, operation = op });
      return op;
    }

    internal static Scene SceneForNewObjects() { return building.IsValid() ? building : active; }

    internal static void RunPendingLoad() {
      var loads = new List<PendingLoad>(pending);
      pending.Clear();
      foreach (PendingLoad load in loads) {
        var scene = new Scene(names[load.index], load.index, next_handle++);
        if (load.mode == LoadSceneMode.Single) {
          foreach (GameObject go in new List<GameObject>(Engine.SceneObjects())) {
            if (go && go.transform.parent == null && !go.dont_destroy_on_load) Engine.DestroyNow(go);
          }
          loaded.Clear();
        }
        loaded.Add(scene);
        if (load.mode == LoadSceneMode.Single || !active.IsValid()) active = scene;
        building = scene;
        Engine.BuildDeferred(builds[load.index]);
        building = default(Scene);
        load.operation.Complete();
        if (sceneLoaded == null) continue;
        foreach (Delegate handler in sceneLoaded.GetInvocationList()) {
          try {
            ((UnityAction<Scene, LoadSceneMode>)handler)(scene, load.mode);
          } catch (Exception e) {
            Engine.Report(e);
          }
        }
      }
    }

    internal static void ResetAll() {
      names.Clear();
      builds.Clear();
      loaded.Clear();
      pending.Clear();
      active = default(Scene);
      building = default(Scene);
      sceneLoaded = null;
    }
  }
}
