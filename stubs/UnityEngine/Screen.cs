// Stand-in of the Unity engine: Screen and Resolution (an 800x480 landscape screen unless SetResolution changes it).
namespace UnityEngine {
  public struct Resolution {
    public int width { get; set; }
    public int height { get; set; }
    public int refreshRate { get; set; }

    public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
  }

  public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

  public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

  public static class SleepTimeout {
    public const int NeverSleep = -1;
    public const int SystemSetting = -2;
  }

  public static class Screen {
    const int DefaultWidth = 800;
    const int DefaultHeight = 480;

    public static int width { get; private set; } = DefaultWidth;
    public static int height { get; private set; } = DefaultHeight;
    public static float dpi { get; set; } = 160f;
    public static bool fullScreen { get; set; } = true;
    public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
    public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    public static bool autorotateToPortrait { get; set; }
    public static bool autorotateToPortraitUpsideDown { get; set; }
    public static bool autorotateToLandscapeLeft { get; set; } = true;
    public static bool autorotateToLandscapeRight { get; set; } = true;
    public static bool showCursor { get; set; }
    public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }

    public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

    public static Resolution[] resolutions {
      get {
        return new[] {
          new Resolution { width = 800, height = 480, refreshRate = 60 },
          new Resolution { width = 1280, height = 720, refreshRate = 60 },
          new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
      }
    }

    public static void SetResolution(int w, int h, bool full) { SetResolution(w, h, full, 0); }

    public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) {
      width = w;
      height = h;
      fullScreen = full;
    }

    internal static void ResetAll() {
      width = DefaultWidth;
      height = DefaultHeight;
      dpi = 160f;
      fullScreen = true;
      orientation = ScreenOrientation.LandscapeLeft;
      sleepTimeout = SleepTimeout.SystemSetting;
    }
  }
}
