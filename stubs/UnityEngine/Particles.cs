// Stand-in of the Unity engine: particle systems and legacy emitters, as state only (play state, settings, particle counts; nothing drawn).
using System;

namespace UnityEngine {
  public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
  public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

  public sealed class ParticleSystem : Component {
    public struct MinMaxCurve {
      public ParticleSystemCurveMode mode;
      public float constantMin, constantMax;
      public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; }
      public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }
      public float constant { get { return constantMax; } set { constantMin = constantMax = value; } }
      public float Evaluate(float time) { return constantMax; }
      public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
    }

    public struct MinMaxGradient {
      public Color colorMin, colorMax;
      public MinMaxGradient(Color color) { colorMin = colorMax = color; }
      public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
      public Color color { get { return colorMax; } set { colorMin = colorMax = value; } }
      public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
    }

    public struct Burst {
      public float time;
      public short minCount, maxCount;
      public Burst(float time, short count) { this.time = time; minCount = maxCount = count; }
    }

    // Views on the system: what is set through them is set on the system.
    public struct EmissionModule {
      readonly ParticleSystem ps;
      internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
      public bool enabled { get { return ps.emission_enabled; } set { ps.emission_enabled = value; } }
      public MinMaxCurve rateOverTime { get { return ps.rate; } set { ps.rate = value; } }
      public MinMaxCurve rate { get { return ps.rate; } set { ps.rate = value; } }
      public float rateOverTimeMultiplier { get { return ps.rate.constantMax; } set { ps.rate = value; } }
      public MinMaxCurve rateOverDistance { get { return ps.rate_distance; } set { ps.rate_distance = value; } }
      public int burstCount { get { return ps.bursts.Length; } }
      public void SetBursts(Burst[] bursts) { ps.bursts = (Burst[])bursts.Clone(); }
      public int GetBursts(Burst[] bursts) { Array.Copy(ps.bursts, bursts, Math.Min(bursts.Length, ps.bursts.Length)); return ps.bursts.Length; }
    }

    public struct MainModule {
      readonly ParticleSystem ps;
      internal MainModule(ParticleSystem ps) { this.ps = ps; }
      public float duration { get { return ps.duration_value; } set { ps.duration_value = value; } }
      public bool loop { get { return ps.loop; } set { ps.loop = value; } }
      public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
      public MinMaxCurve startDelay { get { return ps.startDelay; } set { ps.startDelay = value.constantMax; } }
      public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value.constantMax; } }
      public MinMaxCurve startSpeed { get { return ps.startSpeed; } set { ps.startSpeed = value.constantMax; } }
      public MinMaxCurve startSize { get { return ps.startSize; } set { ps.startSize = value.constantMax; } }
      public MinMaxCurve startRotation { get { return ps.startRotation; } set { ps.startRotation = value.constantMax; } }
      public MinMaxGradient startColor { get { return ps.start_color; } set { ps.start_color = value; } }
      public MinMaxCurve gravityModifier { get { return ps.gravityModifier; } set { ps.gravityModifier = value.constantMax; } }
      public float simulationSpeed { get { return ps.playbackSpeed; } set { ps.playbackSpeed = value; } }
      public int maxParticles { get { return ps.maxParticles; } set { ps.maxParticles = value; } }
      public ParticleSystemSimulationSpace simulationSpace { get { return ps.simulationSpace; } set { ps.simulationSpace = value; } }
    }

    bool playing, paused, emission_enabled = true;
    float played_at, paused_time, duration_value = 5f;
    MinMaxCurve rate = new MinMaxCurve(10f), rate_distance = new MinMaxCurve(0f);
    MinMaxGradient start_color = new MinMaxGradient(Color.white);
    Burst[] bursts = new Burst[0];
    int emitted;

    public EmissionModule emission { get { return new EmissionModule(this); } }
    public MainModule main { get { return new MainModule(this); } }

    public float startLifetime { get; set; } = 5f;
    public float startSpeed { get; set; } = 5f;
    public float startSize { get; set; } = 1f;
    public float startRotation { get; set; }
    public float startDelay { get; set; }
    public float gravityModifier { get; set; }
    public Color startColor { get { return start_color.color; } set { start_color = value; } }
    public float emissionRate { get { return rate.constantMax; } set { rate = value; } }
    public bool enableEmission { get { return emission_enabled; } set { emission_enabled = value; } }
    public bool loop { get; set; } = true;
    public bool playOnAwake { get; set; } = true;
    public float playbackSpeed { get; set; } = 1f;
    public int maxParticles { get; set; } = 1000;
    public uint randomSeed { get; set; }
    public ParticleSystemSimulationSpace simulationSpace { get; set; }
    public float duration { get { return duration_value; } }

    // Seconds since Play in scaled game time; a system that does not loop finishes after its duration and the particles' lifetime.
    public float time {
      get {
        if (!playing) return 0f;
        float t = (paused ? paused_time : Time.time - played_at) * playbackSpeed;
        return loop ? Mathf.Repeat(t, Math.Max(duration_value, 1E-4f)) : Math.Min(t, duration_value);
      }
      set { played_at = Time.time - value / Math.Max(playbackSpeed, 1E-4f); paused_time = value; }
    }
    bool Finished() {
      return !loop && !paused && (Time.time - played_at) * playbackSpeed >= duration_value + startLifetime;
    }
    public bool isPlaying { get { if (playing && Finished()) playing = false; return playing && !paused; } }
    public bool isEmitting { get { return isPlaying && emission_enabled; } }
    public bool isPaused { get { return playing && paused; } }
    public bool isStopped { get { return !isPlaying && !paused; } }
    public int particleCount { get { return isPlaying && emission_enabled ? Math.Min(maxParticles, emitted + (int)(rate.constantMax * startLifetime)) : Math.Min(maxParticles, emitted); } }

    public void Play() { Play(true); }
    public void Play(bool withChildren) {
      if (!playing || Finished()) played_at = Time.time;
      if (paused) played_at = Time.time - paused_time;
      playing = true;
      paused = false;
      if (withChildren) foreach (ParticleSystem ps in Children()) ps.Play(false);
    }
    public void Stop() { Stop(true); }
    public void Stop(bool withChildren) {
      playing = paused = false;
      if (withChildren) foreach (ParticleSystem ps in Children()) ps.Stop(false);
    }
    public void Pause() { Pause(true); }
    public void Pause(bool withChildren) {
      if (playing && !paused) { paused_time = Time.time - played_at; paused = true; }
      if (withChildren) foreach (ParticleSystem ps in Children()) ps.Pause(false);
    }
    public void Clear() { Clear(true); }
    public void Clear(bool withChildren) {
      emitted = 0;
      if (withChildren) foreach (ParticleSystem ps in Children()) ps.Clear(false);
    }
    public bool IsAlive() { return IsAlive(true); }
    public bool IsAlive(bool withChildren) { return isPlaying || emitted > 0; }
    public void Emit(int count) { emitted = Math.Min(maxParticles, emitted + Math.Max(0, count)); }
    public void Simulate(float t) { }

    ParticleSystem[] Children() {
      var all = GetComponentsInChildren<ParticleSystem>(true);
      return Array.FindAll(all, ps => ps != this);
    }
  }

  public sealed class ParticleEmitter : Component {
    bool enabled_value = true;
    int count;

    public bool enabled { get { return enabled_value; } set { enabled_value = value; } }
    public bool emit { get; set; } = true;
    public float minEmission { get; set; } = 50f;
    public float maxEmission { get; set; } = 50f;
    public float minEnergy { get; set; } = 3f;
    public float maxEnergy { get; set; } = 3f;
    public float minSize { get; set; } = 0.1f;
    public float maxSize { get; set; } = 0.1f;
    public Vector3 worldVelocity { get; set; }
    public Vector3 localVelocity { get; set; }
    public bool useWorldSpace { get; set; } = true;
    public int particleCount { get { return count; } }

    public void Emit() { Emit((int)Random.Range(minEmission, maxEmission)); }
    public void Emit(int count) { this.count += Math.Max(0, count); }
    public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { Emit(1); }
    public void ClearParticles() { count = 0; }
  }
}
