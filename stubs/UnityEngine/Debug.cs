// Stand-in of the Unity engine: Debug, the log written to the console.
using System;

namespace UnityEngine {
  public static class Debug {
    public static void Log(object message) { Console.WriteLine(Text(message)); }
    public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
    public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }

    static string Text(object message) { return message == null ? "Null" : message.ToString(); }
  }
}
