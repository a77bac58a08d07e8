// Stand-in of the Unity engine: Time, advanced by the host's frames (game time scaled by timeScale, real time not).
namespace UnityEngine {
  public static class Time {
    static double game_time;
    static double fixed_time;
    static double real_time;
    static float delta;
    static float unscaled_delta;
    static bool in_fixed_step;

    public static float timeScale { get; set; } = 1f;
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float maximumDeltaTime { get; set; } = 0.3333333f;
    public static int frameCount { get; private set; }

    public static float time { get { return (float)(in_fixed_step ? fixed_time : game_time); } }
    public static float deltaTime { get { return in_fixed_step ? fixedDeltaTime : delta; } }
    public static float unscaledDeltaTime { get { return unscaled_delta; } }
    /// <summary>
    /// In this stub realtimeSinceStartup only moves forward by each frame's dt, so it stays fixed
    /// for a whole frame. In Unity it reads a real clock and keeps changing within a frame.
    /// </summary>
    public static float realtimeSinceStartup { get { return (float)real_time; } }

    internal static void BeginFrame(float dt) {
      frameCount++;
      unscaled_delta = dt;
      real_time += dt;
      delta = (dt > maximumDeltaTime ? maximumDeltaTime : dt) * timeScale;
      game_time += delta;
    }

    internal static bool BeginFixedStep() {
      if (fixedDeltaTime <= 0f || fixed_time + fixedDeltaTime > game_time + 1e-6) return false;
      fixed_time += fixedDeltaTime;
      in_fixed_step = true;
      return true;
    }

    internal static void EndFixedStep() { in_fixed_step = false; }

    internal static void ResetAll() {
      game_time = fixed_time = real_time = 0;
      delta = unscaled_delta = 0f;
      in_fixed_step = false;
      frameCount = 0;
      timeScale = 1f;
      fixedDeltaTime = 0.02f;
      maximumDeltaTime = 0.3333333f;
    }
  }
}
