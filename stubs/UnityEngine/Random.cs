// Stand-in of the Unity engine: Random, one generator re-seeded by InitState.
using System;

namespace UnityEngine {
  public static class Random {
    static System.Random rng = new System.Random();
    static int current_seed;

    public static void InitState(int seed) { current_seed = seed; rng = new System.Random(seed); }
    public static int seed {
      get { return current_seed; }
      set { InitState(value); }
    }

    public static float value { get { return rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }
    public static int Range(int min, int max) {
      if (max <= min) return min;
      return rng.Next(min, max);
    }
    public static float Range(float min, float max) { return min + (max - min) * value; }

    public static Vector3 onUnitSphere {
      get {
        float z = Range(-1f, 1f), a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(1f - z * z);
        return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
      }
    }
    public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
    public static Vector2 insideUnitCircle {
      get {
        float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value);
        return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
      }
    }
    public static Quaternion rotation {
      get { return Quaternion.Normalize(new Quaternion(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f))); }
    }
    public static Quaternion rotationUniform { get { return rotation; } }
    public static Color ColorHSV() { return Color.HSVToRGB(value, value, value); }
  }
}
