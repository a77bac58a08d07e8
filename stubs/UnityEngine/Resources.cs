// Stand-in of the Unity engine: Resources (assets registered by the host, built once on first load).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public static class Resources {
    static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
    static readonly Dictionary<string, Object> built = new Dictionary<string, Object>();

    public static void Register(string path, Func<Object> build) {
      path = Normalize(path);
      builders[path] = build;
      built.Remove(path);
    }

    public static Object Load(string path) {
      path = Normalize(path);
      if (built.TryGetValue(path, out Object asset)) return asset;
      if (!builders.TryGetValue(path, out Func<Object> build)) return null;
      Engine.asset_mode++;
      try {
        asset = build();
      } finally {
        Engine.asset_mode--;
      }
      built[path] = asset;
      return asset;
    }

    static string Normalize(string path) { return (path ?? string.Empty).Replace('\\', '/').Trim('/'); }

    internal static void ResetAll() {
      builders.Clear();
      built.Clear();
    }
  }
}
