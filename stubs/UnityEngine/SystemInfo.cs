// Stand-in of the Unity engine: SystemInfo, the facts of a mid-range Android phone.
namespace UnityEngine {
  public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

  public static class SystemInfo {
    public const string unsupportedIdentifier = "n/a";

    public static string deviceModel { get { return "Standin Phone"; } }
    public static string deviceName { get { return "standin"; } }
    public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
    public static DeviceType deviceType { get { return DeviceType.Handheld; } }
    public static string operatingSystem { get { return "Android OS 9 / API-28"; } }
    public static int systemMemorySize { get { return 3072; } }
    public static int graphicsMemorySize { get { return 1024; } }
    public static string graphicsDeviceName { get { return "Standin GPU"; } }
    public static int graphicsShaderLevel { get { return 50; } }
    public static int processorCount { get { return 8; } }
    public static string processorType { get { return "ARM64"; } }
    public static bool supportsVibration { get { return true; } }
    public static bool supportsAccelerometer { get { return true; } }
    public static bool supportsGyroscope { get { return false; } }
    public static bool supportsLocationService { get { return false; } }
    public static bool supportsImageEffects { get { return true; } }
    public static bool supportsRenderTextures { get { return true; } }
    public static bool supportsShadows { get { return true; } }
  }
}
