// Stand-in of the Unity engine: Resources (assets registered by the host, built once on first load) and TextAsset (text files
// under the game's Resources folder).
using System;
using System.Collections.Generic;
using System.IO;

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
      if (!builders.TryGetValue(path, out Func<Object> build) && (build = TextFile(path)) == null) return null;
      Engine.asset_mode++;
      try {
        asset = build();
      } finally {
        Engine.asset_mode--;
      }
      built[path] = asset;
      return asset;
    }

    static Func<Object> TextFile(string path) {
      // Only .txt and .json files become TextAssets in this stub, whereas Unity also imports other
      // text extensions such as .bytes, .xml and .csv as TextAsset.
      foreach (string ext in new[] { ".txt", ".json" }) {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
        if (File.Exists(file)) return () => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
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
    public TextAsset(string text) { this.text = text; }

    public string text { get; }
  }
}
