/*
 * Builds in code every scene and prefab the game loads, and makes each Start behave like a fresh
 * launch of the game. Start restores the game's and the ad SDK's static fields, resets Engine and
 * Wiring, and points PlayerPrefs and the persistent data path at the given prefs file. It then
 * starts the local PHP server once, registers one builder for the boot scene, the garage and each
 * level plus one for the `_MainData` resource, and loads scene 0. The builders create objects
 * through Wiring.Add, which records them by name in Wiring.named; later steps look up parents and
 * buttons by those names, so each table lists a parent before anything placed under it.
 * BuildGarage, BuildLevel and BuildMainData clear Wiring.named first; BuildMainData keeps a copy
 * of the boot names so its services can reach the boot windows.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;

// The scenes as Unity would load them: the boot scene (Menu, its windows and buttons, the map), the `_MainData` prefab,
// the garage and one scene a level. Blank placeholders stand for meshes, textures and sounds.
public static class Boot {
  /// <summary>
  /// Button sets every button on layer 8, and BuildBoot sets Menu.raycastLayers to that layer
  /// alone, so Menu's raycasts hit only buttons and garage_block_bg. The ground, zombie and ice
  /// layers together form Main.fire_layers.
  /// </summary>
  public const int button_layer = 8;
  public const int ground_layer = 15;
  public const int zombie_layer = 12;
  public const int ice_layer = 14;

  // The buttons each window holds: the cases of Menu.ClickButton, by name.
  static readonly string[][] windows = {
    new[] { "w_main_menu", "main_play", "main_settings", "main_info", "main_achievements", "main_achievements_big", "main_credits", "main_reset",
      "game_exit", "main_rating", "main_vk", "main_facebook", "main_twitter", "main_zd1", "login_facebook", "facebook_friends", "facebook_exit",
      "twitter_init", "twitter_login", "twitter_logout" },
    new[] { "w_settings", "settings_close", "main_sound", "main_music", "tilt_toggle", "notification_toggle", "vibration_toggle", "graphics_toggle",
      "fps_toggle", "facebook_toggle", "twitter_toggle", "google_play_toggle", "lang_selector", "restore_purchase", "google_play_achievements",
      "google_play_rating" },
    new[] { "w_restore_purchases", "restore_purchases_cancel" },
    new[] { "w_achiements", "achiev_back" },
    new[] { "w_about", "about_back", "about_main_logo", "go_to_google_play", "go_to_appstore" },
    new[] { "w_reset_profile", "reset_ok", "reset_cancel" },
    new[] { "w_exit", "exit_ok", "exit_cancel" },
    new[] { "w_map", "map_back" },
    new[] { "w_garage", "butt_back", "car_next", "car_prev", "butt_go", "help", "take_photo", "donate_button", "hp_info_button", "starter_pack_button" },
    new[] { "w_garage_no_money", "no_money_cancel" },
    new[] { "w_item_buy", "item_ok", "item_cancel", "item_ok_rewarded" },
    new[] { "w_donate", "donate_cancel", "d1", "d2", "d3", "d4", "d5", "d6", "d7", "d8", "d9", "d10", "donate_coins_rewarded", "donate_button",
      "restore_purchase" },
    new[] { "w_take_photo", "photo_back", "take_photo_action" },
    new[] { "w_gameplay", "butt_accel", "butt_fire", "butt_nitro", "butt_pause", "butt_tilt_left", "butt_tilt_right" },
    new[] { "w_pause", "pause_cancel", "pause_to_garage" },
    new[] { "w_complete", "complete_screenshot_preview" },
    new[] { "w_intro_1", "intro_1_go" },
    new[] { "w_intro_2", "intro_2_go" },
    new[] { "w_help", "help_close", "help_page_next", "help_page_prev", "checkpoint_tutorial_cancel" },
    new[] { "w_save_fuel", "save_fuel_ok" },
    new[] { "w_revive", "rewarded_revive", "revive_cancel" },
    new[] { "w_bad_car", "bad_car_go", "bad_car_cancel" },
    new[] { "w_fuel_low", "fuel_low_cancel", "rewarded_fuel" },
    new[] { "w_hp_info", "hp_info_cancel" },
    new[] { "w_rate_me", "rate_me_now", "rate_me_later", "rate_me_never" },
    new[] { "w_rating", "rating_back", "rating_filter_world", "rating_filter_local" },
    new[] { "w_notifications", "notif_ok", "notif_cancel" },
    new[] { "w_cheats", "cheat_cancel", "cheat_all_lvl", "cheat_unlock_car", "cheat_remove_car", "cheat_1000_coins", "cheat_0_coins",
      "cheat_increase_fuel", "cheat_decrease_fuel", "cheat_delete_in_app_purchase", "cheat_delete_all_prefs", "cheat_disable_adv",
      "cheat_chartboost", "cheat_unity_ads", "cheat_rewarded_unity_ads", "cheat_rewarded_chartboost", "cheat_rewarded", "cheat_reset_rewarded",
      "cheat_unity_iap_promo_1", "cheat_unity_iap_promo_2", "cheat_unity_iap_promo_3", "cheat_unity_iap_promo_4", "cheat_test_notification",
      "cheat_rate_me" },
    new[] { "w_saves", "save_local", "save_server" },
    new[] { "w_saves_confirm", "saves_confirm_ok", "saves_confirm_cancel" },
    new[] { "w_unlock_full_game", "unlock_ok", "unlock_cancel" },
    new[] { "w_bonus_1000", "bonus_1000_close" },
    new[] { "w_adv_zd1", "zd1_adv_play", "zd1_adv_close" },
    new[] { "w_adv_zd2", "zd2_adv_close" },
    new[] { "w_starter_pack", "starter_pack_close" },
    new[] { "w_special_pack_2", "special_pack_2_close" },
    new[] { "w_halloween_pack", "halloween_pack_close" },
    new[] { "w_gdpr", "gdpr_agree", "gdpr_terms" },
    new[] { "w_logos" }, new[] { "w_loader" }, new[] { "w_loader_login" }, new[] { "w_garage_tutorial" }, new[] { "w_multiplayer" },
    new[] { "w_y8_window" },
  };

  // Blocks of a window shown and hidden as a whole (window or block, block, its buttons).
  static readonly string[][] blocks = {
    new[] { "w_garage", "upgrades_panel_main", "butt_paint_or_upgrades" },
    new[] { "upgrades_panel_main", "upgrades_panel", "fuel", "wh", "gun", "nit", "arm" },
    new[] { "upgrades_panel_main", "decals_panel", "d_empty", "d_0", "d_1", "d_2", "d_3" },
    new[] { "w_garage", "car_locked_block", "car_buy" },
    new[] { "w_garage_no_money", "no_money_window_buttons_for_buy", "no_money_ok" },
    new[] { "w_complete", "complete_main_block", "complete_to_garage" },
    new[] { "complete_main_block", "restart_button", "restart_with_fuel", "restart_without_fuel" },
    new[] { "complete_main_block", "coins_rewarded_label", "coins_rewarded_button" },
    new[] { "w_take_photo", "garage_share_block", "screenshot_to_disk", "screenshot_to_vk", "screenshot_to_facebook", "screenshot_to_twitter" },
    new[] { "w_complete", "complete_screenshot_block", "complete_photo_back", "screenshot_to_disk", "screenshot_to_vk", "screenshot_to_facebook",
      "screenshot_to_twitter" },
  };

  // Fields of Menu that hold a button under another name.
  static readonly string[][] aliases = {
    new[] { "help_next", "help_page_next" }, new[] { "help_prev", "help_page_prev" }, new[] { "restore_purchase_butt", "restore_purchase" },
    new[] { "buy_button_item_ok", "item_ok" }, new[] { "buy_button_item_ok_rewarded", "item_ok_rewarded" },
    new[] { "tilt_toggle_butt", "tilt_toggle" }, new[] { "vibration_butt", "vibration_toggle" }, new[] { "notification_toggle_go", "notification_toggle" },
    new[] { "google_play_achievements_butt", "google_play_achievements" }, new[] { "car_take_photo_garage", "take_photo" },
  };

  // The map's level panel (Menu.lvl_panel_tr) by block (parent, block, its buttons). It starts where Menu hides it, off screen; as it
  // slides in, Menu sets the top block (the replays) at the top of the screen and the start block and halloween pack at the bottom.
  static readonly string[][] panel = {
    new[] { "lvl_panel_tr", "lvl_panel_main_content" },
    new[] { "lvl_panel_main_content", "replay_title", "replay_tab_all", "replay_tab_friends", "replay_facebook_login" },
    new[] { "lvl_panel_main_content", "replay_panel" },
    new[] { "lvl_panel_tr", "lvl_panel_map_go_block", "map_go", "map_go_with_ghost", "panel_hide" },
    new[] { "lvl_panel_tr", "lvl_panel_halloween_pack", "halloween_pack_button" },
  };

  // The labels each window (or block) shows: the texts of Menu that the game writes.
  static readonly string[][] labels = {
    new[] { "w_map", "grand_total_points_label", "user_name_label" },
    new[] { "lvl_panel_tr", "lvl_name", "lvl_points", "lvl_points_small", "lvl_time", "random_lvl_car_label", "random_lvl_setting_label",
      "random_lvl_mode_desc", "endless_lvl_distance_label", "endless_lvl_mode_desc", "tutorial_or_extreme_lvl_label", "halloween_pumpkin_label",
      "halloween_mode_desc", "transport_fuel_canisters_label", "transport_mode_desc", "replay_error_label_1", "halloween_error_label_1",
      "replay_error_label_2", "rating_halloween_pos", "rating_halloween_name", "rating_halloween_pumpkins", "rating_halloween_points",
      "rating_halloween_name_check" },
    new[] { "w_achiements", "achievements_count_label" },
    new[] { "w_gameplay", "speed_label", "gun_ammo_label", "coins_label_gameplay" },
    new[] { "w_complete", "complete_title_label", "complete_points_label", "complete_coins_label", "complete_distance_label",
      "complete_kill_zombies_label", "complete_time_label", "complete_delta_time_label", "complete_hp_value", "complete_surv_distance_label",
      "pumpkin_label", "fuel_canister_label", "recommended_car_name", "ghost_players_nicknames", "rating_surv_pos", "rating_surv_name",
      "rating_surv_points", "rating_surv_error_label" },
    new[] { "w_garage", "car_label", "car_hp_value", "coins_label" },
    new[] { "car_locked_block", "car_locked_label", "car_create_price" },
    new[] { "w_garage_no_money", "no_money_1_tm", "no_money_2_tm" },
    new[] { "w_item_buy", "buy_window_title", "item_title", "item_desc", "item_price" },
    new[] { "w_bad_car", "recommended_car_name_garage" },
    new[] { "w_help", "help_timer" },
    new[] { "w_settings", "graphics_quality_label", "google_play_toggle_label", "facebook_toggle_label", "twitter_toggle_label", "sync_hint_label",
      "setting_lang_text_mesh" },
    new[] { "w_restore_purchases", "w_restore_purchases_label" },
    new[] { "w_saves", "local_zombies_kill", "local_coins", "local_grand_total", "server_zombies_kill", "server_coins", "server_grand_total",
      "server_save_time" },
    new[] { "w_saves_confirm", "save_confirm_label" },
    new[] { "w_revive", "revive_timer" },
    new[] { "w_donate", "donate_coins_rewarded_timer" },
    new[] { "w_multiplayer", "multiplayer_logs" },
  };

  /// <summary>
  /// One map entry: modes holds one of "ghost", "survive", "transport", "random", "extreme",
  /// "halloween" or the empty string, and BuildBoot turns it into the Level flags. length is the z
  /// of the finish and sets the size of the ground.
  /// </summary>
  public struct LevelData {
    public int id;
    public string scene;
    public LvlSetting setting;
    public string modes;
    public int length;
  }

  // The map: the tutorial, eight levels (the second ghost level a long one), one of each mode, the extreme levels (car id - 13)
  // and halloween (car id - 21).
  public static readonly LevelData[] levels = Levels();

  /// <summary>
  /// Fills ids 0 to 21 in order, so levels[id].id == id, which menu.levels and finish_types rely
  /// on. For example, id 9 gets "survive", scene "level_9", setting (LvlSetting)1 and length 400.
  /// Id 21 gets "halloween", scene "level_21_halloween" and length 150.
  /// </summary>
  static LevelData[] Levels() {
    var list = new LevelData[22];
    for (int id = 0; id < list.Length; id++) {
      // Ids 0, 3 to 8 and 12 fall through to the empty mode; in BuildBoot, ids 1 to 8 are the main
      // chain whatever their mode.
      string modes = id == 1 || id == 2 ? "ghost" : id == 9 ? "survive" : id == 10 ? "transport" : id == 11 ? "random"
        : id >= 13 && id <= 20 ? "extreme" : id == 21 ? "halloween" : string.Empty;
      // Only halloween adds a suffix to the scene name. The setting cycles through the first four
      // LvlSetting values by id % 4, so ids 1, 5, 9, 13 and 17 share a setting.
      list[id] = new LevelData { id = id, scene = "level_" + id + (modes == "halloween" ? "_halloween" : string.Empty),
        setting = (LvlSetting)(id % 4), modes = modes, length = id == 0 ? 320 : id == 2 ? 4500 : modes == "survive" ? 400 : 150 };
    }
    return list;
  }

  /// <summary>
  /// Running count of buttons laid out by Button. Start sets it back to 0, so each launch places
  /// every button at the same spot.
  /// </summary>
  static int cell;

  // The statics of the game and the SDKs as a new process has them, so that each start is a new launch.
  static List<(System.Reflection.FieldInfo, object)> statics;

  /// <summary>
  /// The first call only takes a snapshot: it copies every static field that is neither const nor
  /// readonly in the assembly of Menu and the assembly of ChartboostSDK.Chartboost. Each later call
  /// writes fresh copies of those snapshot values back. Start calls it before anything else, so the
  /// snapshot holds the values as loaded.
  /// </summary>
  static void FreshStatics() {
    var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
    if (statics == null) {
      statics = new List<(System.Reflection.FieldInfo, object)>();
      foreach (var asm in new[] { typeof(Menu).Assembly, typeof(ChartboostSDK.Chartboost).Assembly }) {
        foreach (var t in asm.GetTypes()) {
          // Open generic types are skipped, because their static fields cannot be read without
          // type arguments.
          if (t.IsGenericTypeDefinition) {
            continue;
          }
          foreach (var f in t.GetFields(flags)) {
            // Fields whose names contain '<' are skipped, except the backing fields of
            // auto-properties, so static auto-properties are restored as well.
            if (!f.IsLiteral && !f.IsInitOnly && (!f.Name.Contains("<") || f.Name.EndsWith("k__BackingField"))) {
              statics.Add((f, Copy(f.GetValue(null))));
            }
          }
        }
      }
      // The first call returns here without writing anything: the values just read are already the
      // starting ones.
      return;
    }
    // Each restore writes a new copy, so changes made during one run never reach the snapshot used
    // by the next run.
    foreach (var (f, v) in statics) {
      f.SetValue(null, Copy(v));
    }
  }

  /// <summary>
  /// A collection that is not an array is rebuilt as a new instance of its own type from its items,
  /// such as a List&lt;T&gt; from its contents. An array is shallow-cloned. Anything else, null
  /// included, is returned as is, so the items inside a collection and other objects are shared,
  /// not copied.
  /// </summary>
  static object Copy(object v) {
    return v is System.Collections.ICollection c && !(v is Array) ? Activator.CreateInstance(v.GetType(), c) : v is Array a ? a.Clone() : v;
  }

  /// <summary>
  /// The order matters. Statics, Engine and Wiring are reset before the prefs file is chosen, the
  /// scenes are registered, and scene 0 is loaded. The prefs file's folder also becomes
  /// Application.persistentDataPath.
  /// </summary>
  public static void Start(SN_PLATFORM platform, string prefs_file) {
    FreshStatics();
    Engine.Reset();
    Wiring.Reset();
    cell = 0;
    // Settings and saves go to the given file, so separate prefs files give separate players.
    PlayerPrefs.UseFile(prefs_file);
    Application.persistentDataPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(prefs_file));
    // The server starts only on the first Start and keeps running until Stop. Its game_server.json
    // therefore stays in the folder of the first prefs file, even if a later Start uses another
    // folder.
    if (!PhpServer.is_running) {
      PhpServer.Start(FreePort(), System.IO.Path.Combine(Application.persistentDataPath, "game_server.json"));
    }
    // Set on every Start, so the game reads the URL of the one running server, on whatever port
    // FreePort gave it.
    Environment.SetEnvironmentVariable("GAME_SERVER_URL", PhpServer.url);
    BridgePHP.sn = platform;
    SceneManager.RegisterScene("boot", BuildBoot);
    SceneManager.RegisterScene("garage", BuildGarage);
    // Each level scene gets its own closure over its LevelData, so loading "level_9" builds level
    // 9 with length 400.
    foreach (var l in levels) {
      var data = l;
      SceneManager.RegisterScene(l.scene, () => BuildLevel(data));
    }
    // The `_MainData` builder runs when the game asks Resources for that name, which happens after
    // the boot scene has filled Wiring.named; BuildMainData copies those names for Services.
    Resources.Register("_MainData", BuildMainData);
    SceneManager.LoadScene(0);
    Player.Wait(4f);
  }

  public static void Stop() {
    PhpServer.Stop();
  }

  /// <summary>
  /// Binding the loopback address to port 0 lets the operating system pick an unused port. The
  /// listener is stopped at once, and only the number is handed to PhpServer.Start.
  /// </summary>
  static int FreePort() {
    var l = new TcpListener(IPAddress.Loopback, 0);
    l.Start();
    int port = ((IPEndPoint)l.LocalEndpoint).Port;
    l.Stop();
    return port;
  }

  /// <summary>
  /// Lays out buttons left to right in rows of 20, 0.8 units apart, starting at (-7.6, 4.2). For
  /// example, the 24th button (cell 23) gets column 3 and row 1, so it lands at x = -7.6 + 2.4 =
  /// -5.2 and y = 4.2 - 0.8 = 3.4.
  /// </summary>
  static GameObject Button(string name, Transform parent) {
    var go = Wiring.Add(name, parent);
    go.layer = button_layer;
    int col = cell % 20, row = cell / 20;
    cell++;
    // This sets the world position, at z 0; a parent moved later, such as w_garage, carries its
    // buttons along with it.
    go.transform.position = new Vector3(-7.6f + col * 0.8f, 4.2f - row * 0.8f, 0f);
    // The 0.6 collider is smaller than the 0.8 spacing, so neighbouring buttons never overlap and
    // a ray hits at most one of them.
    go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.2f);
    go.AddComponent<MeshRenderer>();
    return go;
  }

  /// <summary>
  /// Must run after the windows exist, because it looks up w_map. Each row of the panel table needs
  /// its parent already created by an earlier row, so lvl_panel_main_content has to come first.
  /// </summary>
  static void BuildMapPanel() {
    var tr = Wiring.Add("lvl_panel_tr", Wiring.named["w_map"].transform).transform;
    // Twenty units to the left of the map, past the left edge of the orthographic view
    // (half-height 5).
    tr.localPosition = new Vector3(-20f, 0f, -9f);
    Wiring.Add("lvl_panel_border_point", tr).transform.localPosition = new Vector3(-4f, 0f, 0f);
    int k = 0;
    foreach (var p in panel) {
      var block = Wiring.Add(p[1], Wiring.named[p[0]].transform).transform;
      for (int i = 2; i < p.Length; i++) {
        // k runs across all blocks, so every fourth button returns to x 0.5. Rows directly under
        // lvl_panel_tr sit at y 0.5, the others at -0.5. For example, map_go is the fifth panel
        // button (k = 4), so it gets x 0.5, y 0.5; map_go_with_ghost gets x 1.3.
        Button(p[i], block).transform.localPosition = new Vector3(0.5f + 0.8f * (k++ % 4), p[0] == "lvl_panel_tr" ? 0.5f : -0.5f, 0f);
      }
    }
    // The halloween pack block starts hidden; the panel's other blocks stay active.
    Wiring.named["lvl_panel_halloween_pack"].SetActive(false);
    // One replay line with a text child, kept inactive under replay_lines_container.
    var line = Button("replay_line_gui", Wiring.Add("replay_lines_container", Wiring.named["replay_panel"].transform).transform);
    line.transform.localPosition = new Vector3(2f, -1.5f, 0f);
    Wiring.Add("replay_line_text", line.transform).AddComponent<TextMesh>();
    line.SetActive(false);
  }

  /// <summary>
  /// The order follows the name lookups. Windows come first, then the map panel (which needs
  /// w_map), then the blocks (which need windows and earlier blocks), then aliases and labels
  /// (which need buttons and blocks), then shop items (which need the upgrade and decal buttons).
  /// </summary>
  static void BuildBoot() {
    var cam = new GameObject("cam_menu");
    var camera = cam.AddComponent<Camera>();
    camera.orthographic = true;
    camera.orthographicSize = 5f;
    // An orthographic camera of size 5 at z -10 looks along +z and shows y from -5 to 5, which
    // fits the button grid that starts at y 4.2.
    cam.transform.position = new Vector3(0f, 0f, -10f);
    // The camera is not made with Wiring.Add, so it is registered by hand under its name.
    Wiring.named["cam_menu"] = cam;

    var root = new GameObject("Menu");
    var menu = root.AddComponent<Menu>();
    // Each window gets a WindowGUI and its buttons, then starts inactive; Menu decides which
    // window to show.
    foreach (var w in windows) {
      var win = Wiring.Add(w[0], root.transform);
      win.AddComponent<WindowGUI>();
      for (int i = 1; i < w.Length; i++) {
        Button(w[i], win.transform);
      }
      win.SetActive(false);
    }
    BuildMapPanel();
    // The first entry naming a block creates it, so upgrades_panel_main and complete_main_block
    // exist before the rows that hang panels under them. Every block starts hidden.
    foreach (var b in blocks) {
      var block = Wiring.Add(b[1], Wiring.named[b[0]].transform);
      for (int i = 2; i < b.Length; i++) {
        Button(b[i], block.transform);
      }
      block.SetActive(false);
    }
    // The garage's upgrades are on show until Menu hides them for a car the player has not got.
    Wiring.named["upgrades_panel_main"].SetActive(true);
    // Each alias points at the same GameObject as the button, so a Menu field filled under the
    // alias name and one under the button name refer to one object.
    foreach (var a in aliases) {
      Wiring.named[a[0]] = Wiring.named[a[1]];
    }
    // Labels hang under windows and under blocks made by BuildMapPanel and the blocks loop
    // (lvl_panel_tr, car_locked_block), so this loop has to come after both.
    foreach (var l in labels) {
      for (int i = 1; i < l.Length; i++) {
        Wiring.Add(l[i], Wiring.named[l[0]].transform).AddComponent<MeshRenderer>();
      }
    }
    // The garage and gameplay coin counters each get a TextMesh that their CoinsGUI writes to.
    foreach (var name in new[] { "coins_label", "coins_label_gameplay" }) {
      Wiring.named[name].AddComponent<CoinsGUI>().tm = Wiring.named[name].AddComponent<TextMesh>();
    }
    // In front of the garage's buttons, behind its pop-ups: Menu shows it under each pop-up.
    var block_bg = Wiring.Add("garage_block_bg", root.transform);
    // It is on the button layer, so Menu's raycast hits this 20 by 12 panel before anything behind
    // it while it is shown.
    block_bg.layer = button_layer;
    block_bg.transform.localPosition = new Vector3(0f, 0f, 0.5f);
    block_bg.AddComponent<BoxCollider>().size = new Vector3(20f, 12f, 0.1f);
    block_bg.AddComponent<MeshRenderer>();
    block_bg.SetActive(false);
    // Moving w_garage one unit back puts its buttons at z 1, behind garage_block_bg at z 0.5.
    // Pop-up windows stay at z 0. A ray from the camera at z -10 therefore meets the pop-up first,
    // then the background, and never the garage buttons.
    Wiring.named["w_garage"].transform.localPosition = Vector3.forward;
    var about_egg = Wiring.named["w_about"].AddComponent<AboutEasterEgg>();
    // The easter egg starts disabled, and its egg object inactive.
    about_egg.enabled = false;
    about_egg.egg = Wiring.Add("egg", about_egg.transform);
    about_egg.egg.SetActive(false);
    foreach (var name in new[] { "butt_accel", "butt_fire", "butt_nitro", "butt_pause", "butt_tilt_left", "butt_tilt_right" }) {
      // Inside Boot the method Button hides the type of the same name, so the component has to be
      // written as global::Button.
      Wiring.named[name].AddComponent<global::Button>();
    }
    for (int i = 0; i < 2; i++) {
      var tab = Wiring.Add("tab_" + i, Wiring.named["w_rating"].transform);
      // The two rating tabs carry ids 9 and 21, the ids of the survive level and the halloween
      // level in the levels table.
      tab.AddComponent<TabItem>().id = i == 0 ? 9 : 21;
      Button("rating_tab", tab.transform);
    }
    foreach (var name in new[] { "rating_pos", "rating_name", "rating_points", "rating_error_label" }) {
      Wiring.Add(name, Wiring.named["w_rating"].transform).AddComponent<TextMesh>();
    }
    // Indexed by level id, which holds because Levels fills ids 0 to 21 in order.
    menu.levels = new Level[levels.Length];
    foreach (var l in levels) {
      var go = Wiring.Add("level_" + l.id, Wiring.named["w_map"].transform);
      var lvl = go.AddComponent<Level>();
      lvl.id = l.id;
      lvl.scene_id = l.scene;
      lvl.lvl_setting = l.setting;
      lvl.is_playable_with_ghost = l.modes == "ghost";
      lvl.is_survive = l.modes == "survive";
      lvl.is_halloween = l.modes == "halloween";
      lvl.is_transport = l.modes == "transport";
      lvl.is_random_lvl = l.modes == "random";
      lvl.is_extreme = l.modes == "extreme";
      // Only ids 1 to 8 form the chain: each one needs the previous id, so level 1 needs 0 and
      // level 8 needs 7. Every other level needs none (-1), has no stars, and has no tasks unless
      // it is the halloween level.
      bool is_main = l.id >= 1 && l.id <= 8;
      lvl.need_level_id = is_main ? l.id - 1 : -1;
      lvl.tasks = is_main ? new[] { new Level.Task { type = TaskType.ZombiesKill, count = 2 },
        new Level.Task { type = TaskType.BirdsKill, count = 1 }, new Level.Task { type = TaskType.Flips, count = 1 } }
        : lvl.is_halloween ? new[] { new Level.Task { type = TaskType.PumpkinsKill, count = 3 } } : new Level.Task[0];
      lvl.stars = new Renderer[is_main ? 3 : 0];
      for (int i = 0; i < lvl.stars.Length; i++) {
        lvl.stars[i] = Wiring.Add("star_" + i, go.transform).AddComponent<MeshRenderer>();
      }
      // Every level's map point is a button named "lvl_1", so the name alone does not tell the
      // levels apart; Menu reaches each point through its Level.
      lvl.point_ren = Button("lvl_1", go.transform).GetComponent<Renderer>();
      menu.levels[l.id] = lvl;
    }
    menu.levels_JOYSTICK = menu.levels;
    // One hint object per HintType value. Casting the index to HintType gives each slot a matching
    // name when the enum runs from 0 with no gaps; the same holds for the help pages and
    // achievements below.
    menu.hints_instance = new objDestructorHints[Enum.GetValues(typeof(HintType)).Length];
    for (int i = 0; i < menu.hints_instance.Length; i++) {
      var hint = Wiring.Add("hint_" + (HintType)i, Wiring.named["w_gameplay"].transform);
      hint.AddComponent<TextMesh>();
      menu.hints_instance[i] = hint.AddComponent<objDestructorHints>();
      menu.hints_instance[i].tm = hint.GetComponent<TextMesh>();
    }
    menu.fuel_nitro_max_scale = menu.progress_dist_scale = 1f;
    menu.progress_dist_length = 3f;
    menu.speed_arrow_angle = 120f;
    menu.map_tasks_textures = new Texture[Enum.GetValues(typeof(TaskType)).Length];
    menu.help_items = new HelpItem[Enum.GetValues(typeof(HelpPage)).Length];
    for (int i = 0; i < menu.help_items.Length; i++) {
      menu.help_items[i] = Wiring.Add("help_" + (HelpPage)i, Wiring.named["w_help"].transform).AddComponent<HelpItem>();
      menu.help_items[i].page = (HelpPage)i;
    }
    menu.achievements = new Achievement[Enum.GetValues(typeof(AchivType)).Length];
    for (int i = 0; i < menu.achievements.Length; i++) {
      menu.achievements[i] = Wiring.Add("ach_" + (AchivType)i, Wiring.named["w_achiements"].transform).AddComponent<Achievement>();
      menu.achievements[i].id = (AchivType)i;
      // The first achievement needs 1 step, every other achievement 10.
      menu.achievements[i].total = i == 0 ? 1 : 10;
    }
    menu.shop_items = ShopItems();
    // Picks the four decal items d_0 to d_3, in shop order.
    menu.decals_items = Array.FindAll(menu.shop_items, item => item.is_decal);
    menu.donate_items = new DonateItem[10];
    // This loop runs before the pack buttons named d6, d7 and d8 are added, so its lookups are
    // made while only the w_donate buttons carry those names.
    for (int i = 0; i < 10; i++) {
      var d = Wiring.named["d" + (i + 1)].AddComponent<DonateItem>();
      d.id = "donate_pack_" + (i + 1);
      menu.donate_items[i] = d;
    }
    // Each entry is a window name and a pack number separated by a space. For example,
    // "w_starter_pack 6" adds a button d6 under w_starter_pack whose DonateItem id is
    // donate_pack_6. These items are not added to donate_items.
    foreach (var pack in new[] { "w_starter_pack 6", "w_special_pack_2 7", "w_halloween_pack 8" }) {
      var p = pack.Split(' ');
      Button("d" + p[1], Wiring.named[p[0]].transform).AddComponent<DonateItem>().id = "donate_pack_" + p[1];
    }
    menu.donate_items_ios = menu.donate_items;
    menu.donate_items_android_additional = new DonateItem[0];
    // All four platform-specific lists are the same empty array.
    menu.armor_games_gameobjects = menu.addicting_games_gameobjects = menu.y8_gameobjects = menu.miniclip_gameobjects = new GameObject[0];
    menu.raycastLayers = 1 << button_layer;
    // Each pair is a window and the window its back action opens, such as w_garage going back to
    // w_map. Both must exist and carry the WindowGUI added in the windows loop.
    foreach (var back in new[] { "w_main_menu w_exit", "w_exit w_main_menu", "w_map w_main_menu", "w_garage w_map", "w_pause w_gameplay",
      "w_donate w_garage", "w_bonus_1000 w_main_menu" }) {
      var pair = back.Split(' ');
      Wiring.named[pair[0]].GetComponent<WindowGUI>().back_window = Wiring.named[pair[1]].GetComponent<WindowGUI>();
    }
    // Runs after the components, fields and aliases above are set, on the Menu root and then on
    // the camera.
    Wiring.Fill(root);
    Wiring.Fill(cam);

    new GameObject("NetworkManager").AddComponent<MyNetworkManager>();
  }

  // The garage's shop: upgrades by level and the decals, with their prices, names and the parts the car shows. The first item is one that
  // a rewarded video never offers: Menu reads a saved offer of 0 as none.
  static readonly string[][] shop = {
    new[] { "fuel", "FUEL", "200 400 700 1000" }, new[] { "wh", "WHEELS", "300 800" }, new[] { "gun", "GUN", "500 900 1500" },
    new[] { "nit", "NITRO", "400 800 1200" }, new[] { "arm", "ARMOR", "1000" },
    new[] { "d_0", "DECAL_LOGO", "150" }, new[] { "d_1", "DECAL_SKULL", "200" }, new[] { "d_2", "DECAL_TEXT", "250" }, new[] { "d_3", "DECAL_ZD", "300" },
  };

  /// <summary>
  /// Each shop entry names a button already made in the upgrades or decals block, and the item is
  /// attached to that button. For example, "gun" becomes an Upgrade with prices [500, 900, 1500]
  /// under the keys GUN and GUN_DESC.
  /// </summary>
  static ShopItem[] ShopItems() {
    var items = new ShopItem[shop.Length];
    for (int i = 0; i < shop.Length; i++) {
      var go = Wiring.named[shop[i][0]];
      var item = go.AddComponent<ShopItem>();
      item.buy_button = go;
      item.ren = go.GetComponent<Renderer>();
      item.is_decal = go.name.StartsWith("d_");
      // The decals follow the five upgrades in the table, so i - 5 turns entry 5 (d_0) into decal
      // 0 and entry 8 (d_3) into decal 3.
      item.decal_id = item.is_decal ? i - 5 : -1;
      item.translate_name_key = shop[i][1];
      item.translate_desc_key = shop[i][1] + "_DESC";
      item.analytics_item_type = item.is_decal ? "Decal" : "Upgrade";
      item.prices = Array.ConvertAll(shop[i][2].Split(' '), int.Parse);
      // Wheels, gun, nitro and armor need the car respawned; fuel and the decals do not.
      item.is_need_respawn_car = !item.is_decal && go.name != "fuel";
      item.progress_bar = Wiring.Add("progress_bar", go.transform).transform;
      item.price_label = Wiring.Add(go.name + "_price", go.transform).AddComponent<TextMesh>();
      items[i] = item;
    }
    return items;
  }

  /// <summary>
  /// Wiring.named still holds the boot scene's names on entry. They are copied for Services, then
  /// cleared, so the names added for `_MainData` start from an empty dictionary.
  /// </summary>
  static GameObject BuildMainData() {
    var boot = new Dictionary<string, GameObject>(Wiring.named);
    Wiring.named.Clear();
    var root = new GameObject("_MainData");
    var main = root.AddComponent<Main>();
    main.cars = new Car[10];
    for (int i = 0; i < main.cars.Length; i++) {
      // Cars 1 and 10 (indexes 0 and 9) are free; every other car costs 1000 times its index, so
      // index 3, "Car 4", costs 3000.
      main.cars[i] = new Car { name = "Car " + (i + 1), price = i == 0 || i == 9 ? 0 : 1000 * i, prefab = CarPrefab(i) };
    }
    foreach (var t in new[] { typeof(Fuel), typeof(SoundScript), typeof(Translate), typeof(BridgePHP), typeof(Purchaser), typeof(Screenshoter),
      typeof(ReplayController), typeof(RatingController) }) {
      // One child per service, named after its type, such as "BridgePHP".
      Wiring.Add(t.Name, root.transform).AddComponent(t);
    }
    Services(root, boot);
    // Two 4x4 flag textures, named flag_en and flag_ru.
    root.GetComponentInChildren<Translate>().lang_flags = new[] { new Texture2D(4, 4) { name = "flag_en" }, new Texture2D(4, 4) { name = "flag_ru" } };
    main.wheels_dust = Effect<ParticleSystem>("wheels_dust");
    main.projector = Effect<Projector>("projector");
    main.magnet_effect = Effect<ParticleSystem>("magnet_effect");
    main.bullet_trail = Effect<objDestructorTrail>("bullet_trail");
    main.blood_small = Effect<SpriteSheetAnimation>("blood_small");
    main.blood_big = Effect<SpriteSheetAnimation>("blood_big");
    main.bullet_impact_ground = Effect<WFX_AutoDestructShuriken>("bullet_impact_ground");
    main.expl_very_small_fast = Effect<WFX_AutoDestructShuriken>("expl_very_small_fast");
    main.expl_very_big_fast = Effect<WFX_AutoDestructShuriken>("expl_very_big_fast");
    main.expl_plus_small = Effect<WFX_AutoDestructShuriken>("expl_plus_small");
    main.expl_plus_big = Effect<WFX_AutoDestructShuriken>("expl_plus_big");
    main.expl_big = Effect<ParticleSystem>("expl_big");
    main.pumpkin_crush = Effect<ParticleSystem>("pumpkin_crush");
    main.wood_box_smoke = Effect<ParticleSystem>("wood_box_smoke");
    main.zombie_parts_array = new[] { Effect<ZombieParts>("zombie_run_parts"), Effect<ZombieParts>("zombie_crawl_parts"),
      Effect<ZombieParts>("zombie_tank_parts") };
    // Every zombie-parts effect destroys itself on a timer, has one child "part" with a Rigidbody,
    // and stays inactive.
    foreach (var parts in main.zombie_parts_array) {
      parts.GetComponent<ZombieParts>().isTimerDestroy = true;
      Wiring.Add("part", parts.transform).AddComponent<Rigidbody>();
      parts.SetActive(false);
    }
    // The mask covers layers 12, 15 and 14: 4096 + 32768 + 16384 = 53248.
    main.fire_layers = 1 << zombie_layer | 1 << ground_layer | 1 << ice_layer;
    main.hp_damage_prefab = Effect<objDestructorHints>("hp_damage_prefab").GetComponent<objDestructorHints>();
    Wiring.Fill(root);
    return root;
  }

  // What the services of `_MainData` show and read in the boot scene's windows.
  static void Services(GameObject root, Dictionary<string, GameObject> boot) {
    var rating = root.GetComponentInChildren<RatingController>();
    rating.tabs = boot["w_rating"].GetComponentsInChildren<TabItem>(true);
    rating.segment_world = boot["rating_filter_world"].GetComponent<Renderer>();
    rating.segment_local = boot["rating_filter_local"].GetComponent<Renderer>();
    rating.rating_pos = boot["rating_pos"].GetComponent<TextMesh>();
    rating.rating_name = boot["rating_name"].GetComponent<TextMesh>();
    rating.rating_points = boot["rating_points"].GetComponent<TextMesh>();
    rating.rating_error_label = boot["rating_error_label"].GetComponent<TextMesh>();
    var shot = root.GetComponentInChildren<Screenshoter>();
    shot.complete_screenshot_renderer = boot["complete_screenshot_preview"].GetComponent<Renderer>();
    shot.take_photo_butt = boot["take_photo_action"];
    shot.garage_share_block = boot["garage_share_block"];
  }

  // A prefab of its own, beside `_MainData`.
  static GameObject Effect<T>(string name) where T : Component {
    var go = new GameObject(name);
    go.AddComponent<MeshRenderer>();
    var ps = go.AddComponent<ParticleSystem>();
    ps.loop = false;
    ps.startLifetime = 0.5f;
    if (go.GetComponent<T>() == null) {
      go.AddComponent<T>();
    }
    Wiring.Fill(go);
    return go;
  }

  /// <summary>
  /// The weapon depends on the car index: 1 gets Fire, 2 gets Electro, and every other car Shaft.
  /// Only car 2 gets the transport bed and fuel canisters.
  /// </summary>
  static GameObject CarPrefab(int id) {
    var go = new GameObject("car_" + id);
    go.transform.position = new Vector3(0f, 1f, 0f);
    go.AddComponent<Rigidbody>().mass = 120f;
    go.AddComponent<AudioSource>();
    go.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 4f);
    var car = go.AddComponent<CarController>();
    car.min_fuel = 600f;
    car.max_fuel = 6000f;
    car.wheelRadius = 0.4f;
    car.weapon_type = id == 1 ? Weapon.Fire : id == 2 ? Weapon.Electro : Weapon.Shaft;
    // The four wheel spots sit 0.9 to each side and 1.4 front and back, 0.4 below the centre of
    // the 2 by 1 by 4 body. Low, middle and top are three separate sets at the same four spots.
    var wheels = new[] { new Vector3(0.9f, -0.4f, 1.4f), new Vector3(-0.9f, -0.4f, 1.4f), new Vector3(0.9f, -0.4f, -1.4f), new Vector3(-0.9f, -0.4f, -1.4f) };
    car.wheel_low = Wheels(go, "low", wheels);
    car.wheel_middle = Wheels(go, "middle", wheels);
    car.wheel_top = Wheels(go, "top", wheels);
    car.nitro_effects_new = new[] { Wiring.Add("nitro_effect", go.transform).AddComponent<ParticleSystem>() };
    car.lamps_objects = new GameObject[0];
    car.decals_textures = new Texture2D[4];
    car.colliders_normal = car.colliders_transport = new GameObject[0];
    if (id == 2) {
      // the transport mode's cargo bed and the three fuel canisters on it, shown only in that mode
      var bed = Wiring.Add("collider_transport", go.transform, false);
      bed.layer = ground_layer;
      bed.transform.localPosition = new Vector3(0f, 0.45f, -1.1f);
      bed.AddComponent<BoxCollider>().size = new Vector3(1.8f, 0.1f, 1.6f);
      bed.SetActive(false);
      car.colliders_transport = new[] { bed };
      // The canisters go at x = -0.5 + 0.5 * i, which gives -0.5, 0 and 0.5 for three of them,
      // above the bed at y 0.8. Each is inactive and is added to car.fuel_canisters in order.
      for (int i = 0; i < CarController.fuel_canister_count_max; i++) {
        var canister = Wiring.Add("fuel_canister", go.transform, false);
        canister.transform.localPosition = new Vector3(-0.5f + 0.5f * i, 0.8f, -1.1f);
        canister.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.5f, 0.3f);
        canister.AddComponent<Rigidbody>().mass = 5f;
        canister.AddComponent<MeshRenderer>();
        canister.SetActive(false);
        car.fuel_canisters.Add(canister.transform);
      }
    }
    Wiring.Fill(go);
    return go;
  }

  static GameObject[] Wheels(GameObject car, string kind, Vector3[] pos) {
    var wheels = new GameObject[pos.Length];
    for (int i = 0; i < pos.Length; i++) {
      wheels[i] = new GameObject("wheel_" + kind + "_" + i);
      // Passing false keeps the transform's local values, so the local position set next is
      // relative to the car.
      wheels[i].transform.SetParent(car.transform, false);
      wheels[i].transform.localPosition = pos[i];
    }
    return wheels;
  }

  /// <summary>
  /// The box is centred at length / 2 and is length + 60 deep, so it runs from z -30 to length + 30
  /// with its top at y 0. For example, length 150 gives a centre of 75 and covers -30 to 180.
  /// </summary>
  static void Ground(int length) {
    var ground = new GameObject("ground");
    ground.layer = ground_layer;
    ground.transform.position = new Vector3(0f, -0.5f, length / 2f);
    ground.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, length + 60f);
  }

  /// <summary>
  /// Clears the boot names first. The garage scene has only a camera tagged MainCamera with
  /// CameraGarage, and a ground of length 20 (z -30 to 50).
  /// </summary>
  static void BuildGarage() {
    Wiring.named.Clear();
    var cam = new GameObject("garage_camera");
    cam.tag = "MainCamera";
    cam.AddComponent<Camera>();
    cam.AddComponent<CameraGarage>();
    cam.transform.position = new Vector3(6f, 2f, -6f);
    Wiring.Fill(cam);
    Ground(20);
  }

  // Where each level's finish animation comes from, by level id.
  static readonly FinishType[] finish_types = { FinishType.tutorial, FinishType.bunker_standart, FinishType.air_balloon, FinishType.tank,
    FinishType.barge, FinishType.forest_camp, FinishType.mi6, FinishType.tunnel, FinishType.space_rocket, FinishType.tutorial,
    FinishType.transport_mode, FinishType.air_balloon, FinishType.tank, FinishType.forest_water, FinishType.forest_camp, FinishType.mi6,
    FinishType.plane_an_72, FinishType.space_rocket, FinishType.tutorial, FinishType.bunker_standart, FinishType.air_balloon, FinishType.tank };

  // The road elements each level holds besides its zombies, barrel, boxes and birds: level id, kind, where on the road.
  static readonly (int level, string kind, float z)[] elements = {
    (3, "wood_box", 55.1f), (3, "metal_box", 56.6f), (4, "tank", 110f), (4, "barrel_big", 120f), (4, "tramplin_circle", 130f),
    (7, "snow_man", 50f), (7, "ice_crystal", 82f), (7, "bat", 130f), (13, "wood_barier", 50f), (13, "tramplin_barrel", 66f),
    (14, "barrel_with_corpses", 50f), (14, "finish_stop", 153f), (16, "tramplin_crush", 40f), (16, "tramplin_jumper", 49.5f),
    (18, "with_barrel", 50f), (18, "bus", 65f), (18, "barrel_throw", 120f),
  };

  /// <summary>
  /// With a parent, SetParent(parent, false) comes first; the world position set afterwards places
  /// the object wherever the parent is. The collider is 2 by 2 by 1, and is a trigger or solid as
  /// asked.
  /// </summary>
  static GameObject Thing(string name, string tag, int layer, Vector3 pos, bool is_trigger, Transform parent = null) {
    var go = new GameObject(name);
    if (parent != null) {
      go.transform.SetParent(parent, false);
    }
    go.tag = tag;
    go.layer = layer;
    go.transform.position = pos;
    var col = go.AddComponent<BoxCollider>();
    col.isTrigger = is_trigger;
    col.size = new Vector3(2f, 2f, 1f);
    go.AddComponent<MeshRenderer>();
    return go;
  }

  /// <summary>
  /// The root holds the Zombie at road height. The body is a child trigger one unit up on the
  /// zombie layer, named "zombie_crawl" for crawlers and "HumanPelvis" for every other type. A tank
  /// has 3 health, every other type 1.
  /// </summary>
  static void Zombie(float z, ZombieType type) {
    var root = new GameObject("zombie_" + type);
    root.transform.position = new Vector3(0f, 0f, z);
    var zombie = root.AddComponent<global::Zombie>();
    zombie.type = type;
    zombie.health = type == ZombieType.tank ? 3 : 1;
    var body = Thing(type == ZombieType.crawl ? "zombie_crawl" : "HumanPelvis", "zombie", zombie_layer, new Vector3(0f, 1f, z), true, root.transform);
    var parts = body.AddComponent<ZombiePartsAccessor>();
    parts.zombie = zombie;
    parts.root_obj = root;
    parts.parts_type = type == ZombieType.crawl ? ZombieTypeParts.zombie_crawl_parts : type == ZombieType.tank ? ZombieTypeParts.zombie_tank_parts
      : ZombieTypeParts.zombie_run_parts;
    // barrel_fire is not set in this method; it is used only after Wiring.Fill(root) has run on
    // the zombie.
    Wiring.Fill(root);
    parts.barrel_fire.SetActive(false);
  }

  /// <summary>
  /// A trigger on the zombie layer, one unit above the road, with no rigidbodies listed. Callers
  /// use dyn.obj only after this returns, since it is not set here.
  /// </summary>
  static DynamicAccessor Dynamic(string name, string tag, float z) {
    var go = Thing(name, tag, zombie_layer, new Vector3(0f, 1f, z), true);
    var dyn = go.AddComponent<DynamicAccessor>();
    dyn.trans = go.transform;
    dyn.rigs = new Rigidbody[0];
    Wiring.Fill(go);
    return dyn;
  }

  // A ramp of the road (layer 15) rising from z at the angle, on a pivot at its foot.
  static GameObject Ramp(float z, float length, float angle) {
    // Euler(-angle, 0, 0) pitches the pivot's forward axis upward, and the child box is shifted so
    // its top face starts at the pivot. For example, level 3's ramp (z 40, length 15, 20 degrees)
    // ends near z 40 + 15 * cos 20 = 54.1 at a height of about 15 * sin 20 = 5.1.
    var pivot = new GameObject("tramplin").transform;
    pivot.position = new Vector3(0f, 0f, z);
    pivot.rotation = Quaternion.Euler(-angle, 0f, 0f);
    var ramp = Wiring.Add("ramp", pivot, false);
    ramp.layer = ground_layer;
    ramp.transform.localPosition = new Vector3(0f, -0.5f, length / 2f);
    ramp.AddComponent<BoxCollider>().size = new Vector3(6f, 1f, length);
    return ramp;
  }

  // One road element as its class and CarController read it: triggers the car drives through, crates and ice it collides with.
  static void Element(string kind, float z) {
    // A zombie type name takes precedence over every other rule below.
    if (Enum.TryParse(kind, out ZombieType type)) {
      Zombie(z, type);
      return;
    }
    // Any kind starting with "barrel" (barrel_big, barrel_throw, barrel_with_corpses), plus bus
    // and wood_barier, becomes a Dynamic tagged with its kind, with obj hidden. with_barrel and
    // tramplin_barrel do not start with "barrel", so they fall through.
    if (kind.StartsWith("barrel") || kind == "bus" || kind == "wood_barier") {
      var dyn = Dynamic(kind, kind, z);
      dyn.obj.SetActive(false);
      if (kind == "barrel_with_corpses") {
        dyn.gameObject.AddComponent<ZombieParts>();
      }
      return;
    }
    bool is_box = kind.EndsWith("_box"), is_ice = kind == "ice_crystal";
    // Ice goes on the ice layer; snow_man, bat and tramplin_barrel on the zombie layer; everything
    // else on the default layer 0. Only boxes and ice are solid, and every other element is a
    // trigger.
    int layer = is_ice ? ice_layer : kind == "snow_man" || kind == "bat" || kind == "tramplin_barrel" ? zombie_layer : 0;
    var go = Thing(kind, kind, layer, new Vector3(0f, 1f, z), !is_box && !is_ice);
    switch (kind) {
    case "snow_man":
      go.AddComponent<SnowMan>().enabled = false;
      break;
    case "bat":
      go.AddComponent<TheBat>().enabled = false;
      break;
    case "ice_crystal":
      go.transform.SetParent(new GameObject("ice_crystals").transform, true);
      go.AddComponent<IceCrystal>().pieces = new Rigidbody[0];
      break;
    case "tramplin_circle":
      go.AddComponent<TramplinCircle>();
      break;
    case "tramplin_barrel":
      // The barrel ramp starts one unit past the element, is 6 long at 20 degrees, and is linked
      // to TramplinBarrel by its pivot.
      go.AddComponent<TramplinBarrel>().tramplin = Ramp(z + 1f, 6f, 20f).transform.parent;
      break;
    case "tramplin_crush":
      // The crushing ramp gets a kinematic Rigidbody and becomes the Tramplin's only part. The
      // trigger is then moved 12.5 ahead and 4 up.
      var ramp = Ramp(z, 8f, 20f).AddComponent<Rigidbody>();
      ramp.isKinematic = true;
      go.AddComponent<Tramplin>().parts = new[] { ramp };
      go.transform.position = new Vector3(0f, 4f, z + 12.5f);
      break;
    case "tramplin_jumper":
      go.AddComponent<TramplinJumper>();
      break;
    }
    // Ramp triggers and finish_stop become 6 wide and 20 high, so they span y -9 to 11 (or -6 to
    // 14 for tramplin_crush at y 4).
    if (kind.StartsWith("tramplin_") || kind == "finish_stop") {
      go.GetComponent<BoxCollider>().size = new Vector3(6f, 20f, 1f);
    } else if (is_box) {
      // stacked up to the top of level 3's ramp, where the car flies into them
      go.transform.position = new Vector3(0f, 2.8f, z);
      go.GetComponent<BoxCollider>().size = new Vector3(2f, 5.6f, 1f);
    }
    Wiring.Fill(go);
    // smoke and objects_on are not assigned in this method; they are hidden only after
    // Wiring.Fill(go).
    if (kind == "snow_man") {
      go.GetComponent<SnowMan>().smoke.SetActive(false);
    } else if (kind == "tramplin_circle") {
      go.GetComponent<TramplinCircle>().objects_on[0].SetActive(false);
    }
  }

  // A level as its scene holds it: the road (ground, layer 15, with a ramp on level 3), zombies, a barrel, boxes, a bomb, birds,
  // the level's road elements, the background parts, and the finish at the level's length (water past the tutorial finish).
  static void BuildLevel(LevelData l) {
    // Clears the names left by the boot scene or an earlier level. Every level gets the same four
    // zombies, barrel, box pack, bird spawn and bird; the table and the per-id checks add the
    // rest.
    Wiring.named.Clear();
    var cam = new GameObject("level_camera");
    cam.tag = "MainCamera";
    cam.AddComponent<Camera>();
    cam.transform.position = new Vector3(10f, 3f, 0f);
    Wiring.Fill(cam);
    Ground(l.length);
    Zombie(30f, ZombieType.walk);
    Zombie(45f, ZombieType.run);
    Zombie(60f, ZombieType.fat);
    Zombie(90f, ZombieType.crawl);
    Dynamic("barrel", "barrel", 75f);
    Dynamic("wood_box_pack", "wood_box_pack", 100f);
    var birds = Dynamic("bird_spawn", "bird_spawn", 20f);
    // The bird spawn is moved from the zombie layer to layer 0 after Dynamic has built it, and its
    // obj is hidden.
    birds.gameObject.layer = 0;
    birds.obj.SetActive(false);
    Thing("bird", "bird", zombie_layer, new Vector3(0f, 2f, 110f), true);
    if (l.id == 3) {
      Ramp(40f, 15f, 20f);
    }
    foreach (var e in elements) {
      if (e.level == l.id) {
        Element(e.kind, e.z);
      }
    }
    if (l.id == 5) {
      Thing("yama", "yama", 0, new Vector3(0f, 0.5f, 70f), true);
    }
    if (l.id == 6) {
      Dynamic("bomb", "bomb", 70f).is_can_revive = true;
    }
    if (l.modes == "survive") {
      // A checkpoint goes every 100 units before the finish. Level 9, 400 long, gets them at 100,
      // 200 and 300. lamp is hidden only after Wiring.Fill.
      for (int z = 100; z < l.length; z += 100) {
        var cp = Thing("checkpoint_" + z, "checkpoint_endless", 0, new Vector3(0f, 1f, z), true).AddComponent<Checkpoint>();
        Wiring.Fill(cp.gameObject);
        cp.lamp.SetActive(false);
      }
    }
    if (l.modes == "random") {
      new GameObject("endless_level").AddComponent<EndlessLevel>();
    }
    if (l.modes == "halloween") {
      for (int i = 0; i < 3; i++) {
        // Three pumpkins at z 40, 70 and 100.
        Thing("pumpkin", "pumpkin", zombie_layer, new Vector3(0f, 0.5f, 40f + 30f * i), true);
      }
      var witch = new GameObject("moon_witch");
      witch.AddComponent<MoonWitch>();
      // The witch is a child of the level camera, turned 180 degrees about y.
      witch.transform.SetParent(cam.transform, false);
      witch.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
    }
    for (int i = 0; i < 2; i++) {
      var part = new GameObject("landscape_" + i);
      var mb = part.AddComponent<MoveBackground>();
      mb.type = MoveType.landscape;
      mb.speed = 0.5f;
      mb.is_constructor = true;
      mb.length = 280;
      mb.floating_objects = new[] { Wiring.Add("cloud", part.transform).AddComponent<FloatingObject>() };
      Wiring.Fill(part);
    }
    var finish = new GameObject("finish");
    finish.transform.position = new Vector3(0f, 1f, l.length);
    var fcol = finish.AddComponent<BoxCollider>();
    fcol.isTrigger = true;
    fcol.size = new Vector3(20f, 10f, 2f);
    var fin = finish.AddComponent<Finish>();
    fin.type = finish_types[l.id];
    // Random, extreme and halloween levels also get a Checkpoint on the finish.
    if (l.modes == "random" || l.modes == "extreme" || l.modes == "halloween") {
      finish.AddComponent<Checkpoint>();
    }
    // Every finish starts with no doors; only bunker_standart gets one, as a child of the finish.
    fin.doors = new Transform[0];
    if (fin.type == FinishType.air_balloon) {
      fin.obj_for_activate = Wiring.Add("air_balloon", null);
      fin.obj_for_activate.AddComponent<AirBalloon>();
    } else if (fin.type == FinishType.barge || fin.type == FinishType.mi6 || fin.type == FinishType.space_rocket) {
      fin.obj_for_activate = Wiring.Add("finish_vehicle", null);
      var t = fin.type == FinishType.barge ? typeof(Barge) : fin.type == FinishType.mi6 ? typeof(Helicopter) : typeof(SpaceRocket);
      ((Behaviour)fin.obj_for_activate.AddComponent(t)).enabled = false;
    } else if (fin.type == FinishType.bunker_standart) {
      fin.doors = new[] { Wiring.Add("door", finish.transform).transform };
    } else if (fin.type == FinishType.tutorial) {
      fin.obj_for_activate = Wiring.Add("water_splash", null);
      // The water trigger is 10 deep and centred at length + 25, so it covers length + 20 to
      // length + 30, the last stretch of the ground. For level 0 (length 320) that is z 340 to
      // 350. Layer 4 is Unity's built-in Water layer.
      Thing("water", "water_tutorial", 4, new Vector3(0f, 0f, l.length + 25f), true).GetComponent<BoxCollider>().size = new Vector3(20f, 2f, 10f);
    }
    // Object-to-activate gets filled whatever its type, but only the tutorial splash starts
    // inactive; the balloon and the vehicles stay active, with the vehicle behaviours disabled.
    if (fin.obj_for_activate != null) {
      Wiring.Fill(fin.obj_for_activate);
      if (fin.type == FinishType.tutorial) {
        fin.obj_for_activate.SetActive(false);
      }
    }
    // The finish itself is filled last, after its type, doors, Checkpoint and object-to-activate
    // are set.
    Wiring.Fill(finish);
  }
}
