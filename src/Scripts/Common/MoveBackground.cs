/*
 * Moves background parts along z as the car advances, each scaled by its own speed to give
 * parallax. Constructor parts of one MoveType share a static counter that gives each part an
 * index. The first part clones itself until there are max_parts tiles laid end to end, and each
 * tile leaps forward by max_parts lengths once the car has passed it. SetTargetTransform must
 * supply the car and reset the counters before parts start, and positions freeze while the car is
 * missing or the game is over.
 */
using System.Collections;
using UnityEngine;

public class MoveBackground : MonoBehaviour {
  
  
  #region old variables
  public MoveType type; 
  
  public float speed;
  private Transform trans;
  public static Transform car_trans;
  
  
  public bool is_manual_index;
  public int index = 0;
  public int move_index = 0;
  public bool is_constructor;
  public int length = 280;
  public int max_parts = 2;
  
  private bool already_copypaste;
  private bool already_moved;
  
  private Vector3 start_pos;
  private Vector3 new_pos;
  
  private bool is_first_part = false;
  /// <summary>
  /// One counter per MoveType, indexed by (int)type and shared by every instance, so MoveType
  /// values must stay below 4.
  /// </summary>
  public static int[] count_parts = new int[4];
  
  private int start_offset_z = -20;
  
  public GameObject additional_object;
  public FloatingObject[] floating_objects;
  
  
  private bool attach_to_camera = false;
  #endregion
  
  #region Final Scene
  private bool is_final_scene = false;
  public static bool is_final_scene_stopper = false;
  private float final_scene_stopper_pos_z = 1726.6f;
  #endregion

  void Awake() {
    trans = transform;
    start_pos = trans.position;
  }

  // Use this for initialization
  void Start() {
    // Parts that start in sequence get index 1, 2, 3 and so on, and clones made by CreatePart also
    // pass through here.
    count_parts[(int)type]++;
    
    // Manual parts ignore the counter: below z 0 they become index 1 and the first part, otherwise
    // index 2.
    if(is_manual_index) {
      if(trans.position.z < 0) {
        index = 1;
        is_first_part = true;
      } else {
        index = 2;
      }
    } else {
      index = count_parts[(int)type];
      if(count_parts[(int)type] == 1) {
        is_first_part = true;
      }
    }
    
    // On screens wider than 1.8:1 the first part raises max_parts so that more tiles cover the
    // view.
    if(is_first_part && Main.current_level != null && Main.aspect_ratio > 1.8f) {
      if(type == MoveType.mountain && max_parts == 4) {
        max_parts = 6;
      } else if(type == MoveType.landscape) {
        var lvl = (LvlSetting)(Main.current_level.is_random_lvl ? Main.current_level.GetRandomSetting() : (int)Main.current_level.lvl_setting);
        if (lvl == LvlSetting.LVL_FOREST || lvl == LvlSetting.LVL_WINTER) {
          max_parts = 3;
        }
      } 
    }
    
    
    Decor();
	  
	  if(is_constructor) {
  	  var go = GameObject.Find("finish");
  	  if(go) {
    	  var fin = go.GetComponent<Finish>();
    	  if(fin && fin.type == FinishType.space_rocket) {
      	  is_final_scene = true;
      	  is_final_scene_stopper = false;
    	  }
  	  }
	  }
  }
  
  public static void SetTargetTransform(Transform tr) {
    count_parts = new int[4];
    car_trans = tr;
  }

  // Update is called once per frame
  void Update() {
    if(type == MoveType.skybox) {
        if(!attach_to_camera && CarController.is_gameover) {
            attach_to_camera = true;
            trans.SetParent(Camera.main.transform);
        } else if(attach_to_camera && !CarController.is_gameover){
            attach_to_camera = false;
            trans.SetParent(null);
        }
    }
    
    if(car_trans != null && !CarController.is_gameover) {
    
      new_pos = trans.position;
      if(is_constructor) {
        bool is_fixed_stoper_position = is_final_scene && is_final_scene_stopper;
        
        if (!is_fixed_stoper_position) {
          // Example: speed 0.5, car z 100, index 2, move_index 0 and length 280 give -20 + 50 +
          // 280 = 310.
          new_pos.z = start_offset_z + car_trans.position.z * speed + (index - 1 + move_index) * length;
        }
		    // The first landscape part to reach z 1726.6 sets the shared flag, which freezes every
		    // final-scene constructor part in place.
		    if(is_final_scene && !is_final_scene_stopper && new_pos.z >= final_scene_stopper_pos_z && type == MoveType.landscape) {
      	  is_final_scene_stopper = true;
    	  }
        
      } else {
        new_pos.z = (car_trans.position.z + start_pos.z + 9) * speed;
      }    
      trans.position = new_pos;
      
    	if(is_constructor) {
        float diff = car_trans.position.z - trans.position.z;
        // Only the first part clones, and only while fewer than max_parts exist.
        if(!already_copypaste && is_first_part && count_parts[(int)type] < max_parts) {
          for(int i = 1; i < max_parts; i++) {
            CreatePart();  
          }
        } else if(!already_moved && diff > length + 20) {
          already_moved = true;
          MovePart();
        } else if(type == MoveType.landscape && !already_moved && diff < -(length * (max_parts - 1)) + 18) {
          already_moved = true;
          MovePartBack();
        }
    	}
    }
  }
  
  private void CreatePart() {
    already_copypaste = true;
    // Turns the current z into start offset + (index+move_index)*length, which is the slot one
    // length ahead with no car term.
    new_pos.z += length - (car_trans.position.z * speed);
    Instantiate(this, new_pos, trans.rotation);
  }
  
  private void MovePart() {
    already_moved = true;
    move_index += max_parts;
    
    Decor();
    
    foreach(var fo in floating_objects) {
      fo.ResetPosition();
    }
    
    already_moved = false;
  }
  
  private void MovePartBack() {
    already_moved = true;
    move_index -= max_parts;
    already_moved = false;
  }
  
  
  private void Decor() {
    if(additional_object != null) {
      // Decoration shows on every third slot: index 1 with move_index 2 gives 3, so it is active.
      additional_object.SetActive((index + move_index) % 3 == 0);
    }
  }
  
  
  
}
