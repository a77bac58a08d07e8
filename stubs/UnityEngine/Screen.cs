// Stand-in of the Unity engine: Screen and Resolution (an 800x480 landscape screen unless SetResolution changes it).
namespace UnityEngine {
  public struct Resolution {
    public int width { get; set; }
    public int height { get; set; }

    public override string ToString() { return width + " x " + height; }
  }

  public static class Screen {
    const int DefaultWidth = 800;
    const int DefaultHeight = 480;

    public static int width { get; private set; } = DefaultWidth;
    public static int height { get; private set; } = DefaultHeight;
    /// <summary>
    /// dpi can be set in this stub, but Unity's Screen.dpi is read-only.
    /// </summary>
    public static float dpi { get; set; } = 160f;
    public static bool fullScreen { get; set; } = true;

    public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

    public static void SetResolution(int w, int h, bool full) {
      width = w;
      height = h;
      fullScreen = full;
    }

    internal static void ResetAll() {
      width = DefaultWidth;
      height = DefaultHeight;
      dpi = 160f;
      fullScreen = true;
    }
  }
}
