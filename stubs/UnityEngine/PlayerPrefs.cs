// Stand-in of the Unity engine: PlayerPrefs, kept in memory and, once the host names a file, in that file between runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
  public static class PlayerPrefs {
    static readonly Dictionary<string, KeyValuePair<string, string>> values = new Dictionary<string, KeyValuePair<string, string>>();
    static string file_path;
    static bool dirty;

    public static void UseFile(string path) {
      FlushIfDirty();
      values.Clear();
      file_path = path;
      dirty = false;
      if (path == null || !File.Exists(path)) return;
      var stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path));
      if (stored == null) return;
      foreach (KeyValuePair<string, string[]> pair in stored) {
        if (pair.Value != null && pair.Value.Length == 2) values[pair.Key] = new KeyValuePair<string, string>(pair.Value[0], pair.Value[1]);
      }
    }

    public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
    public static void SetString(string key, string value) { Set(key, "string", value ?? string.Empty); }

    public static int GetInt(string key, int defaultValue) {
      if (key != null && values.TryGetValue(key, out var v) && v.Key == "int") return int.Parse(v.Value, CultureInfo.InvariantCulture);
      return defaultValue;
    }

    public static string GetString(string key, string defaultValue) {
      if (key != null && values.TryGetValue(key, out var v) && v.Key == "string") return v.Value;
      return defaultValue;
    }

    public static bool HasKey(string key) { return key != null && values.ContainsKey(key); }

    public static void DeleteKey(string key) {
      if (key != null && values.Remove(key)) Changed();
    }

    public static void DeleteAll() {
      values.Clear();
      Changed();
    }

    public static void Save() {
      dirty = true;
      FlushIfDirty();
    }

    static void Set(string key, string kind, string value) {
      if (key == null) throw new ArgumentNullException("key");
      values[key] = new KeyValuePair<string, string>(kind, value);
      Changed();
    }

    static void Changed() {
      dirty = true;
      // Outside a frame every change is written to the file at once, and inside a frame it is
      // written at the next flush. Unity writes preferences to disk only on Save or when the
      // application quits.
      if (!Engine.InFrame) FlushIfDirty();
    }

    internal static void FlushIfDirty() {
      if (!dirty || file_path == null) return;
      dirty = false;
      var stored = new SortedDictionary<string, string[]>(StringComparer.Ordinal);
      foreach (KeyValuePair<string, KeyValuePair<string, string>> pair in values) stored[pair.Key] = new[] { pair.Value.Key, pair.Value.Value };
      string dir = Path.GetDirectoryName(Path.GetFullPath(file_path));
      if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
      string tmp = file_path + ".tmp";
      File.WriteAllText(tmp, JsonSerializer.Serialize(stored, new JsonSerializerOptions { WriteIndented = true }));
      File.Move(tmp, file_path, true);
    }

    internal static void ResetAll() {
      FlushIfDirty();
      values.Clear();
      file_path = null;
      dirty = false;
    }
  }
}
