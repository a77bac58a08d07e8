/*
 * One upgrade or decal of the garage shop, whose level per car is kept in secure PlayerPrefs under
 * c + car id + buy_button's name. UpdateProgressBarAndPrice draws the bar and the price for a
 * given level. SetActiveByPosition moves the item in front of the garage block background and back
 * again.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
  //its name is the upgrade key: fuel, gun, nit, arm, wh, or d_0..d_3 for decals
  public GameObject buy_button;
  public Renderer ren;
  public string translate_name_key;
  public string translate_desc_key;
  public string analytics_item_type;

  //prices[lvl] is the price of going from lvl to lvl + 1; their count is the max level
  public int[] prices;

  public bool is_decal;
  public int decal_id;

  public bool is_need_respawn_car;
  public int view_cam;

  public Transform progress_bar;
  public TextMesh price_label;

  [System.NonSerialized] public bool is_need_color_animation;

  /// <summary>
  /// Negative until the first UpdateProgressBarAndPrice, which saves the bar's scale at that moment
  /// as its full width.
  /// </summary>
  private float progress_full_scale_x = -1f;
  private bool is_active_by_position;
  private float start_local_z;

  /// <summary>
  /// For example, car 2 with a buy button named gun gives c2gun.
  /// </summary>
  private string PrefsKey(int car_id) {
    return "c" + car_id + buy_button.name;
  }

  public int CurrentLvl(int car_id = -1) {
    // -1 stands for the current car.
    if (car_id == -1) {
      car_id = Main.current_car_id;
    }
    return Main.GET_SecurePlayersPrefs(PrefsKey(car_id), 0);
  }

  public int MaxLvl() {
    return prices.Length;
  }

  public int PriceFinal(int lvl) {
    // Indexed by the current level, so lvl has to be below MaxLvl.
    return prices[lvl];
  }

  public void Buy(int lvl) {
    Main.SET_SecurePlayersPrefs(PrefsKey(Main.current_car_id), lvl);
    if (is_need_respawn_car) {
      Menu.I.RespawnCar();
    }
    Menu.I.RefreshCoins();
  }

  public void UpdateProgressBarAndPrice(int lvl) {
    SetActiveByPosition(false);

    if (progress_full_scale_x < 0f) {
      progress_full_scale_x = progress_bar.localScale.x;
    }
    int max_lvl = MaxLvl();
    Vector3 scale = progress_bar.localScale;
    // The bar fills in proportion to the level: level 2 of 5 gives 40 percent of the full width.
    scale.x = progress_full_scale_x * lvl / max_lvl;
    progress_bar.localScale = scale;

    if (lvl < max_lvl) {
      int price = PriceFinal(lvl);
      bool is_enough_coins = Menu.GetCoins() >= price;
      price_label.gameObject.SetActive(true);
      price_label.text = price.ToString();
      price_label.color = is_enough_coins ? Menu.I.shop_item_green : Menu.I.shop_item_orange;
      // The highlight animation runs only when the next level is affordable; otherwise the
      // material color goes back to white.
      is_need_color_animation = is_enough_coins;
    } else {
      price_label.gameObject.SetActive(false);
      is_need_color_animation = false;
    }

    if (!is_need_color_animation) {
      ren.material.color = Color.white;
    }
  }

  //brings the item in front of the garage block background (tutorial), or back to its place
  public void SetActiveByPosition(bool is_active) {
    // A repeated call with the same state does nothing, so start_local_z is not overwritten while
    // the item is moved forward.
    if (is_active == is_active_by_position) {
      return;
    }
    Transform trans = transform;
    if (is_active) {
      start_local_z = trans.localPosition.z;
      Vector3 pos = trans.position;
      // Placed 0.1 in front of the background in world space; moving back restores the saved local
      // z.
      pos.z = Menu.I.garage_block_bg.transform.position.z - 0.1f;
      trans.position = pos;
    } else {
      Vector3 local_pos = trans.localPosition;
      local_pos.z = start_local_z;
      trans.localPosition = local_pos;
    }
    is_active_by_position = is_active;
  }
}
