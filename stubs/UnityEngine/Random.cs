// Stand-in of the Unity engine: Random, one unseeded generator.

namespace UnityEngine {
  public static class Random {
    static System.Random rng = new System.Random();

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
  }
}
