using UnityEngine;

public class ScreenPoser : MonoBehaviour {
  public bool is_left, is_right, is_top, is_bottom;
  public float margin_left, margin_right, margin_top, margin_bottom;

  void Awake() {
    Menu.screen_posers_list.Add(this);
  }

  void Start() {
    updatePosition();
  }

  void OnDestroy() {
    Menu.screen_posers_list.Remove(this);
  }

  //places the element at the chosen screen edges of the menu camera (margins in world units, inward is negative for right/top)
  public void updatePosition() {
    Camera cam = Menu.I.cam_menu;
    Transform cam_trans = cam.transform;
    float half_height = cam.orthographicSize;
    float half_width = half_height * Screen.width / Screen.height;

    Vector3 pos = cam_trans.InverseTransformPoint(transform.position);
    if (is_left) {
      pos.x = -half_width + margin_left;
    } else if (is_right) {
      pos.x = half_width + margin_right;
    }
    if (is_top) {
      pos.y = half_height + margin_top;
    } else if (is_bottom) {
      pos.y = -half_height + margin_bottom;
    }
    transform.position = cam_trans.TransformPoint(pos);
  }
}
