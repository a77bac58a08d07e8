// Stand-in of the Unity engine: Camera (projection between world, viewport and screen; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  /// <summary>
  /// Unity also defines SolidColor, and its alias Color, as 2; this stub lacks both.
  /// </summary>
  public enum CameraClearFlags { Skybox = 1, Depth = 3, Nothing = 4 }

  public class Camera : Behaviour {
    static readonly List<Camera> registry = new List<Camera>();
    float aspect_value;
    bool aspect_set;

    public Camera() { registry.Add(this); }

    public bool orthographic { get; set; }
    public float orthographicSize { get; set; } = 5f;
    public float fieldOfView { get; set; } = 60f;
    public float nearClipPlane { get; set; } = 0.3f;
    public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
    public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    public float aspect {
      get { return aspect_set ? aspect_value : (float)pixelWidth / Math.Max(1, pixelHeight); }
      // Once set, the aspect stays fixed; Unity's ResetAspect, which returns it to the pixel
      // ratio, has no counterpart here.
      set { aspect_value = value; aspect_set = true; }
    }

    public int pixelWidth { get { return Math.Max(1, (int)Math.Round(Screen.width * rect.width)); } }
    public int pixelHeight { get { return Math.Max(1, (int)Math.Round(Screen.height * rect.height)); } }
    public Rect pixelRect { get { return new Rect(Screen.width * rect.x, Screen.height * rect.y, pixelWidth, pixelHeight); } }

    public static Camera main {
      get {
        foreach (Camera c in Live()) if (c.CompareTag("MainCamera")) return c;
        return null;
      }
    }

    static List<Camera> Live() {
      registry.RemoveAll(c => c.IsDestroyed());
      var list = new List<Camera>();
      foreach (Camera c in registry) if (!c.isAsset && c.isActiveAndEnabled) list.Add(c);
      return list;
    }

    void HalfSize(float z, out float half_w, out float half_h) {
      half_h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5) * z;
      half_w = half_h * aspect;
    }

    public Vector3 WorldToViewportPoint(Vector3 position) {
      Transform t = transform;
      Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
      float hw, hh;
      HalfSize(l.z, out hw, out hh);
      if (hw == 0f || hh == 0f) return new Vector3(0.5f, 0.5f, l.z);
      return new Vector3(l.x / (2f * hw) + 0.5f, l.y / (2f * hh) + 0.5f, l.z);
    }
    public Vector3 ViewportToWorldPoint(Vector3 position) {
      float hw, hh;
      HalfSize(position.z, out hw, out hh);
      Vector3 l = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
      return transform.position + transform.rotation * l;
    }
    public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
    public Vector3 ViewportToScreenPoint(Vector3 position) {
      Rect r = pixelRect;
      return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
    }
    public Vector3 ScreenToViewportPoint(Vector3 position) {
      Rect r = pixelRect;
      return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
    }

    public Ray ViewportPointToRay(Vector3 position) {
      Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
      Vector3 dir = orthographic ? transform.forward : start - transform.position;
      return new Ray(start, dir);
    }
    public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
  }
}
