// Stand-in of the Unity engine: Application (platform facts, URLs, quit, screenshots, data paths) on an Android-like device.
using System;
using System.IO;

namespace UnityEngine {
  public enum RuntimePlatform {
    OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
    LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
    PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
  }

  public enum SystemLanguage {
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
    Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
    Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
    Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
  }

  public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

  public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }

  public static class Application {
    static string persistent_path;

    // Set by Quit; the host decides what to do with it.
    public static bool quit_requested;

    public static bool isEditor { get { return false; } }
    public static bool isPlaying { get { return true; } }
    public static bool isMobilePlatform { get { return true; } }
    public static bool isConsolePlatform { get { return false; } }
    public static bool isFocused { get; internal set; } = true;
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
    public static int targetFrameRate { get; set; } = -1;
    public static bool runInBackground { get; set; }
    public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
    public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Store; } }
    public static string version { get; set; } = "1.0";
    public static string unityVersion { get { return "2017.4.0f1"; } }
    public static string productName { get; set; } = "Zombie Derby 2";
    public static string companyName { get; set; } = "Talrinix";
    public static string identifier { get; set; } = "com.talrinix.game.zombiederby2";
    public static string bundleIdentifier { get { return identifier; } }
    public static string absoluteURL { get { return string.Empty; } }
    public static string dataPath { get { return AppContext.BaseDirectory; } }
    public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
    public static string temporaryCachePath { get { return Path.GetTempPath(); } }

    // A folder under the temp dir unless the host sets one.
    public static string persistentDataPath {
      get {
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

    public static void Quit(int exitCode) { Quit(); }

    // Writes a small blank PNG; relative names go under persistentDataPath, as on a phone.
    public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }

    public static void CaptureScreenshot(string filename, int superSize) {
      string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
      string dir = Path.GetDirectoryName(path);
      if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
      File.WriteAllBytes(path, BlankPng);
      Console.WriteLine("[Application] CaptureScreenshot " + path);
    }

    // A 1x1 white PNG.
    internal static readonly byte[] BlankPng = Convert.FromBase64String(
      "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

    internal static void ResetAll() {
      quit_requested = false;
      targetFrameRate = -1;
      runInBackground = false;
      isFocused = true;
      platform = RuntimePlatform.Android;
      systemLanguage = SystemLanguage.English;
      internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }
  }
}
