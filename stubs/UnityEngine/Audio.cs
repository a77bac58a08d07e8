// Stand-in of the Unity engine: audio (sources keep their state and play out their clip's length in real time; no sound).
using System;

namespace UnityEngine {
  public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
  public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }

  public sealed class AudioClip : Object {
    int samples = 44100, frequency_value = 44100, channels_value = 1;
    float[] data;

    AudioClip() { }

    public float length { get { return frequency_value > 0 ? (float)samples / frequency_value : 0f; } }
    public int samplesCount { get { return samples; } }
    public int frequency { get { return frequency_value; } }
    public int channels { get { return channels_value; } }
    public bool preloadAudioData { get { return true; } }
    public bool LoadAudioData() { return true; }
    public bool UnloadAudioData() { return true; }

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
      var clip = new AudioClip();
      clip.name = name;
      clip.samples = lengthSamples;
      clip.channels_value = channels;
      clip.frequency_value = frequency;
      return clip;
    }
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) {
      return Create(name, lengthSamples, channels, frequency, stream);
    }

    public bool SetData(float[] data, int offsetSamples) {
      this.data = (float[])data.Clone();
      return true;
    }
    public bool GetData(float[] data, int offsetSamples) {
      if (this.data != null) Array.Copy(this.data, 0, data, 0, Math.Min(data.Length, this.data.Length));
      return true;
    }
  }

  public sealed class AudioListener : Behaviour {
    public static float volume { get; set; } = 1f;
    public static bool pause { get; set; }
    public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
  }

  public sealed class AudioSource : Behaviour {
    bool playing, paused;
    // Playback position in seconds at real time `since`.
    float position, since, delay_until;

    public AudioClip clip { get; set; }
    public float volume { get; set; } = 1f;
    public float pitch { get; set; } = 1f;
    public bool loop { get; set; }
    public bool mute { get; set; }
    public bool playOnAwake { get; set; } = true;
    public float spatialBlend { get; set; }
    public int priority { get; set; } = 128;
    public float panStereo { get; set; }
    public float minDistance { get; set; } = 1f;
    public float maxDistance { get; set; } = 500f;
    public float dopplerLevel { get; set; } = 1f;
    public float spread { get; set; }
    public AudioRolloffMode rolloffMode { get; set; }
    public bool bypassEffects { get; set; }
    public bool ignoreListenerPause { get; set; }
    public bool ignoreListenerVolume { get; set; }
    public AudioVelocityUpdateMode velocityUpdateMode { get; set; }

    static float Now { get { return Time.realtimeSinceStartup; } }

    // Brings the position up to now; a clip that is not looped stops at its end.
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
    public float time {
      get { Advance(); return position; }
      set { Advance(); position = Math.Max(0f, value); }
    }
    public int timeSamples {
      get { return clip != null ? (int)(time * clip.frequency) : 0; }
      set { if (clip != null && clip.frequency > 0) time = (float)value / clip.frequency; }
    }

    public void Play() { Play(0f); }
    public void Play(ulong delay) { Play(clip != null && clip.frequency > 0 ? (float)delay / clip.frequency : 0f); }
    void Play(float delay) {
      if (clip == null) return;
      Advance();
      playing = true;
      paused = false;
      position = 0f;
      delay_until = Now + delay;
    }
    public void PlayDelayed(float delay) { Play(Math.Max(0f, delay)); }
    public void PlayScheduled(double time) { Play(0f); }
    public void PlayOneShot(AudioClip clip) { }
    public void PlayOneShot(AudioClip clip, float volumeScale) { }
    public void Stop() { Advance(); playing = false; paused = false; position = 0f; }
    public void Pause() { Advance(); if (playing) paused = true; }
    public void UnPause() { Advance(); paused = false; }

    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
  }
}
