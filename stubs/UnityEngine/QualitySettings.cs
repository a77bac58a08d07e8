// Stand-in of the Unity engine: QualitySettings, the quality levels and a few of their knobs.
namespace UnityEngine {
  public static class QualitySettings {
    const int DefaultLevel = 3;
    static int level = DefaultLevel;

    public static int GetQualityLevel() { return level; }

    internal static void ResetAll() {
      level = DefaultLevel;
    }
  }
}
