// Stand-in of the Unity engine: Resources (assets registered by the host, built once on first load) and TextAsset (files under Resources/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
  public static class Resources {
    static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
    static readonly Dictionary<string, Object> built = new Dictionary<string, Object>();
    static readonly string[] text_extensions = { ".txt", ".json", ".xml", ".csv", ".bytes", ".html", ".htm", ".yaml", ".fnt" };

    public static void Register(string path, Func<Object> build) {
      path = Normalize(path);
      builders[path] = build;
      built.Remove(path);
    }

    public static Object Load(string path) { return Load(path, typeof(Object)); }

    public static Object Load(string path, Type systemTypeInstance) {
      path = Normalize(path);
      Object asset = Get(path);
      if (asset == null) {
        if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return LoadTextFile(path);
        return null;
      }
      if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
      if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
      return null;
    }

    static Object Get(string path) {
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

    static TextAsset LoadTextFile(string path) {
      string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
      foreach (string ext in text_extensions) {
        string file = Path.Combine(folder, path + ext);
        if (!File.Exists(file)) continue;
        var asset = new TextAsset(File.ReadAllBytes(file));
        asset.name = Path.GetFileName(path);
        asset.asset_flag = true;
        built[path] = asset;
        return asset;
      }
      return null;
    }

    static string Normalize(string path) { return (path ?? string.Empty).Replace('\\', '/').Trim('/'); }

    internal static void ResetAll() {
      builders.Clear();
      built.Clear();
    }
  }

  public class TextAsset : Object {
    readonly byte[] data;

    public TextAsset() : this(string.Empty) { }
    public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? string.Empty); }
    internal TextAsset(byte[] bytes) { data = bytes; }

    public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }

    public override string ToString() { return text; }
  }
}
