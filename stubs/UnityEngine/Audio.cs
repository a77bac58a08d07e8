// Stand-in of the Unity engine: audio (sources keep their state and play out their clip's length in real time; no sound).
using System;

namespace UnityEngine {
  public sealed class AudioClip : Object {
    int samples = 44100, frequency_value = 44100;

    AudioClip() { }

    public float length { get { return frequency_value > 0 ? (float)samples / frequency_value : 0f; } }

    /// <summary>
    /// channels and stream are ignored and no sample data is kept, only the sample count and
    /// frequency that give length; Unity's clip keeps these and its data.
    /// </summary>
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
      var clip = new AudioClip();
      clip.name = name;
      clip.samples = lengthSamples;
      clip.frequency_value = frequency;
      return clip;
    }
  }

  public sealed class AudioListener : Behaviour {
    public static float volume { get; set; } = 1f;
  }

  public sealed class AudioSource : Behaviour {
    bool playing, paused;
    float position, since, delay_until;

    public AudioClip clip { get; set; }
    public float volume { get; set; } = 1f;
    public float pitch { get; set; } = 1f;
    public bool loop { get; set; }

    static float Now { get { return Time.realtimeSinceStartup; } }

    void Advance() {
      float now = Now;
      if (playing && !paused && now > delay_until) {
        position += (now - Math.Max(since, delay_until)) * Math.Abs(pitch);
        float len = clip != null ? clip.length : 0f;
        if (position >= len) {
          if (loop && len > 0f) position %= len;
          else { playing = false; position = 0f; }
        }
      }
      since = now;
    }

    public bool isPlaying { get { Advance(); return playing && !paused; } }

    public void Play() { Play(0f); }
    void Play(float delay) {
      if (clip == null) return;
      Advance();
      playing = true;
      paused = false;
      position = 0f;
      delay_until = Now + delay;
    }
    public void Stop() { Advance(); playing = false; paused = false; position = 0f; }
    public void Pause() { Advance(); if (playing) paused = true; }
    public void UnPause() { Advance(); paused = false; }
  }
}
