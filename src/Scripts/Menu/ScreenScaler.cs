using UnityEngine;

public class ScreenScaler : MonoBehaviour {
  public bool is_width = true;
  public bool is_height;
  //world size of the element at scale 1
  public Vector2 size = Vector2.one;

  void Awake() {
    Menu.screen_scalers_list.Add(this);
  }

  void Start() {
    updateScale();
  }

  void OnDestroy() {
    Menu.screen_scalers_list.Remove(this);
  }

  //stretches the element over the width and/or height seen by the menu camera
  public void updateScale() {
    Camera cam = Menu.I.cam_menu;
    float view_height = cam.orthographicSize * 2f;
    float view_width = view_height * Screen.width / Screen.height;

    Vector3 scale = transform.localScale;
    if (is_width) {
      scale.x = view_width / size.x;
    }
    if (is_height) {
      scale.y = view_height / size.y;
    }
    transform.localScale = scale;
  }
}
