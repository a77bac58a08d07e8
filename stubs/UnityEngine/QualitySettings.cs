// Stand-in of the Unity engine: QualitySettings, the quality levels and a few of their knobs.
namespace UnityEngine {
  public static class QualitySettings {
    const int DefaultLevel = 3;
    static int level = DefaultLevel;

    public static int GetQualityLevel() { return level; }

    public static int vSyncCount { get; set; }
    public static int antiAliasing { get; set; }

    internal static void ResetAll() {
      level = DefaultLevel;
      vSyncCount = 0;
      antiAliasing = 0;
    }
  }
}
