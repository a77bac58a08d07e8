// Stand-in of the Unity engine: particle systems and legacy emitters, as state only (play state, settings, particle counts; nothing drawn).
using System;

namespace UnityEngine {
  public sealed class ParticleSystem : Component {
    public struct EmissionModule {
      readonly ParticleSystem ps;
      internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
      public bool enabled { get { return ps.emission_enabled; } set { ps.emission_enabled = value; } }
    }

    bool playing, emission_enabled = true;
    float played_at, duration_value = 5f;

    public EmissionModule emission { get { return new EmissionModule(this); } }

    public float startLifetime { get; set; } = 5f;
    public float startSize { get; set; } = 1f;
    public Color startColor { get; set; } = Color.white;
    public bool loop { get; set; } = true;

    bool Finished() {
      return !loop && Time.time - played_at >= duration_value + startLifetime;
    }
    public bool isPlaying { get { if (playing && Finished()) playing = false; return playing; } }

    public void Play() { Play(true); }
    public void Play(bool withChildren) {
      if (!playing || Finished()) played_at = Time.time;
      playing = true;
      if (withChildren) foreach (ParticleSystem ps in Children()) ps.Play(false);
    }
    /// <summary>
    /// withChildren is ignored, and the result is just isPlaying. Unity also reports true when it
    /// is set and any child system is still alive.
    /// </summary>
    public bool IsAlive(bool withChildren) { return isPlaying; }

    ParticleSystem[] Children() {
      var all = GetComponentsInChildren<ParticleSystem>(true);
      return Array.FindAll(all, ps => ps != this);
    }
  }

  public sealed class ParticleEmitter : Component {
    int count;

    public void Emit(int count) { this.count += Math.Max(0, count); }
  }
}
