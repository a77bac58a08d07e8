using UnityEngine;

public class MapController : MonoBehaviour {
  private static MapController I;
  private static float border_half_width;
  private static float border_half_height;

  //world size of the map picture at the map's start scale
  public Vector2 map_size = new Vector2(16f, 10f);

  private Transform trans;
  private Vector3 start_scale;

  void Awake() {
    I = this;
    trans = transform;
    start_scale = trans.localScale;
  }

  void Start() {
    GetCameraBorder();
  }

  //reads the half extents seen by the menu camera and scales the map so it covers them
  public static void GetCameraBorder() {
    Camera cam = Menu.I.cam_menu;
    border_half_height = cam.orthographicSize;
    border_half_width = border_half_height * Screen.width / Screen.height;
    if (I != null) {
      I.Fit();
    }
  }

  private void Fit() {
    float k = Mathf.Max(border_half_width * 2f / map_size.x, border_half_height * 2f / map_size.y);
    trans.localScale = new Vector3(start_scale.x * k, start_scale.y * k, start_scale.z);
  }
}
