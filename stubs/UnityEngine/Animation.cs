// Stand-in of the Unity engine: legacy Animation and Animator, as state only (clips play out their length in scaled game time; nothing moves).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

  public sealed class AnimationClip : Object {
    public float length { get; set; } = 1f;
    public float frameRate { get; set; } = 60f;
    public WrapMode wrapMode { get; set; }
    public bool legacy { get; set; } = true;
  }

  public sealed class AnimationState {
    internal bool playing;
    internal float started_at, time_at_start;

    public string name { get; set; }
    public AnimationClip clip { get; internal set; }
    public float speed { get; set; } = 1f;
    public float weight { get; set; } = 1f;
    public bool enabled { get { return playing; } set { playing = value; } }
    public WrapMode wrapMode { get; set; }
    public float length { get { return clip != null ? clip.length : 0f; } }
    public float time {
      get { return playing ? time_at_start + (Time.time - started_at) * speed : time_at_start; }
      set { time_at_start = value; started_at = Time.time; }
    }
    public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

    internal bool Finished() {
      WrapMode w = wrapMode != WrapMode.Default ? wrapMode : clip != null ? clip.wrapMode : WrapMode.Default;
      if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return false;
      return speed >= 0f ? time >= length : time <= 0f;
    }
  }

  public sealed class Animation : Behaviour {
    readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

    public AnimationClip clip { get; set; }
    public bool playAutomatically { get; set; } = true;
    public WrapMode wrapMode { get; set; }
    public bool animatePhysics { get; set; }

    public AnimationState this[string name] { get { return State(name); } }

    AnimationState State(string name) {
      if (name == null) return null;
      AnimationState s;
      if (!states.TryGetValue(name, out s)) {
        AnimationClip c = clip != null && clip.name == name ? clip : null;
        if (c == null) { c = new AnimationClip(); c.name = name; }
        s = new AnimationState { name = name, clip = c, wrapMode = wrapMode };
        states[name] = s;
      }
      return s;
    }

    public void AddClip(AnimationClip clip, string newName) {
      AnimationState s = State(newName);
      s.clip = clip;
    }
    public int GetClipCount() { return states.Count; }

    public bool isPlaying {
      get { foreach (AnimationState s in states.Values) if (IsPlaying(s)) return true; return false; }
    }
    bool IsPlaying(AnimationState s) {
      if (s.playing && s.Finished()) s.playing = false;
      return s.playing;
    }
    public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && IsPlaying(s); }

    public bool Play() { return clip != null && Play(clip.name); }
    public bool Play(string animation) {
      if (string.IsNullOrEmpty(animation)) return false;
      foreach (AnimationState other in states.Values) other.playing = false;
      AnimationState s = State(animation);
      s.playing = true;
      s.time = s.speed >= 0f ? 0f : s.length;
      return true;
    }
    public void CrossFade(string animation) { Play(animation); }
    public void CrossFade(string animation, float fadeLength) { Play(animation); }

    public void Stop() { foreach (AnimationState s in states.Values) { s.time = 0f; s.playing = false; } }
    public void Stop(string name) { AnimationState s; if (states.TryGetValue(name, out s)) { s.time = 0f; s.playing = false; } }
    public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0f; }
    public void Rewind(string name) { State(name).time = 0f; }
    public void Sample() { }
  }

  public class RuntimeAnimatorController : Object { }

  public sealed class Animator : Behaviour {
    readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

    public float speed { get; set; } = 1f;
    public bool applyRootMotion { get; set; }
    public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    public string currentState { get; private set; } = "";

    public void SetTrigger(string name) { parameters[name] = true; }
    public void ResetTrigger(string name) { parameters[name] = false; }
    public void SetBool(string name, bool value) { parameters[name] = value; }
    public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
    public void SetFloat(string name, float value) { parameters[name] = value; }
    public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
    public void SetInteger(string name, int value) { parameters[name] = value; }
    public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
    public void Play(string stateName) { currentState = stateName; }
    public void Play(string stateName, int layer) { currentState = stateName; }
    public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
    public void Rebind() { parameters.Clear(); }
  }
}
