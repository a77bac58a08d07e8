// Stand-in of the Unity engine: SystemInfo, the facts of a mid-range Android phone.
namespace UnityEngine {
  public static class SystemInfo {
    public static string deviceModel { get { return "Standin Phone"; } }
    public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
    public static bool supportsVibration { get { return true; } }
  }
}
