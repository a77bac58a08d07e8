// Stand-in of the Unity engine: Application (platform facts, URLs, quit, screenshots, data paths) on an Android-like device.
using System;
using System.IO;

namespace UnityEngine {
  public enum SystemLanguage {
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English
  }

  public static class Application {
    static string persistent_path;

    public static bool quit_requested;

    public static bool isEditor { get { return false; } }
    public static int targetFrameRate { get; set; } = -1;
    public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

    public static string persistentDataPath {
      get {
        // Unity's persistentDataPath is read-only and points at the app's own data folder; here it
        // can be set, defaults to a folder under the system temp path, and that folder is created
        // on every read.
        if (persistent_path == null) persistent_path = Path.Combine(Path.GetTempPath(), "unity_standin_persistent");
        Directory.CreateDirectory(persistent_path);
        return persistent_path;
      }
      set { persistent_path = value; }
    }

    public static void OpenURL(string url) {
      Console.WriteLine("[Application] OpenURL " + url);
    }

    public static void Quit() {
      Console.WriteLine("[Application] Quit");
      quit_requested = true;
      PlayerPrefs.FlushIfDirty();
      Engine.SendApplicationQuit();
    }

    public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }

    public static void CaptureScreenshot(string filename, int superSize) {
      string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
      string dir = Path.GetDirectoryName(path);
      if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
      // Unity saves a capture of the screen; here the fixed BlankPng bytes are written whatever is
      // on screen.
      File.WriteAllBytes(path, BlankPng);
      Console.WriteLine("[Application] CaptureScreenshot " + path);
    }

    internal static readonly byte[] BlankPng = Convert.FromBase64String(
      "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

    internal static void ResetAll() {
      quit_requested = false;
      targetFrameRate = -1;
      systemLanguage = SystemLanguage.English;
    }
  }
}
