// Stand-in of the Unity engine: QualitySettings, the quality levels and a few of their knobs.
namespace UnityEngine {
  public static class QualitySettings {
    const int DefaultLevel = 3;
    static int level = DefaultLevel;

    public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

    public static int GetQualityLevel() { return level; }

    public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }

    public static void SetQualityLevel(int index, bool applyExpensiveChanges) {
      if (index < 0) index = 0;
      if (index >= names.Length) index = names.Length - 1;
      level = index;
    }

    public static void IncreaseLevel() { SetQualityLevel(level + 1); }
    public static void DecreaseLevel() { SetQualityLevel(level - 1); }

    public static int vSyncCount { get; set; }
    public static int antiAliasing { get; set; }
    public static int pixelLightCount { get; set; } = 2;
    public static float shadowDistance { get; set; } = 40f;
    public static int masterTextureLimit { get; set; }
    public static float lodBias { get; set; } = 1f;

    internal static void ResetAll() {
      level = DefaultLevel;
      vSyncCount = 0;
      antiAliasing = 0;
    }
  }
}
