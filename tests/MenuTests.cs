/*
 * Drives the game's menus as a player would: each fact launches through Launch, either fresh or
 * seeded with saved keys, then taps named buttons, presses keys and waits. It then checks the
 * current window, label texts and values read back from the prefs. Launch.Start with keep_prefs
 * relaunches on the same prefs file, so checks after it show what survived. Menu.I,
 * WindowGUI.current and Launch.prefs are static and shared, which is why the assembly runs its
 * tests one at a time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests {
  [Fact]
  public void Start_shows_gdpr_then_main_menu() {
    string shown = Launch.Output(() => Launch.Start());
    // The gaps may span lines, but the logos, the garage load and GDPR must appear in this order.
    Assert.Matches("w_logos(.|\n)*LoadLevel: garage(.|\n)*w_gdpr", shown);
    Assert.Equal("garage", SceneManager.GetActiveScene().name);
    Assert.Equal(Menu.I.w_gdpr, WindowGUI.current);
    Player.Tap("gdpr_agree");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    // Going past GDPR on a relaunch with the same prefs shows that the agreement was saved.
    Launch.Start(keep_prefs: true);
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
  }

  [Fact]
  public void Main_menu_to_map_and_back() {
    Launch.ToMainMenu();
    Player.Tap("main_play");
    Assert.Equal(Menu.I.w_map, WindowGUI.current);
    Player.Tap("map_back");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    Player.Tap("main_play");
    Player.Key(KeyCode.Escape);
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
  }

  [Fact]
  public void Map_level_panel_shows_the_level_and_goes_to_the_garage() {
    // l1t 6512 is shown as 1:05.12, so times are kept in hundredths of a second: 6512 is 65.12 s.
    Launch.Saved(("l0", 120), ("l1", 340), ("l1t", 6512), ("l1t0", 2));
    Player.Tap("main_play");
    // With levels 0 and 1 scored, level 2 is the last pin shown; map_go waits for a pick.
    Assert.NotNull(Player.Find("level_2/lvl_1"));
    Assert.Null(Player.Find("level_3/lvl_1"));
    Assert.Null(Player.Find("map_go"));
    // Level 0 is the tutorial: it is named Training, the tutorial block is shown and the stars are
    // hidden.
    Launch.Pick(0);
    Assert.Equal("Training", Menu.I.lvl_name.text);
    Assert.True(Menu.I.tutorial_or_extreme_lvl_block.activeSelf);
    Assert.False(Menu.I.map_panel_stars_block.activeSelf);
    Launch.Pick(1);
    // Any lines indented under the current w_map header may come first, then the three labels in
    // this order.
    Assert.Matches(@"== w_map \(current\)(\n  .*)*\n  lvl_name: Level 1\n  lvl_points: 340\n  lvl_time: 1:05.12\n", Player.Show());
    Assert.False(Menu.I.tutorial_or_extreme_lvl_block.activeSelf);
    Assert.True(Menu.I.map_panel_tasks_block.activeSelf);
    Assert.Equal(Color.white, Menu.I.lvl_stars[0].material.color);
    Assert.Equal(Menu.I.inactive_color, Menu.I.lvl_stars[1].material.color);
    // Hiding the panel forgets the picked level.
    Player.Tap("panel_hide");
    Assert.Null(Main.current_level);
    Assert.Null(Player.Find("map_go"));
    Launch.Pick(1);
    Player.Tap("map_go");
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
  }

  [Fact]
  public void Garage_cars_are_browsed_and_bought() {
    // Coins start at 1200; buying Car 2 for 1000 leaves 200, saves c1, and shows the c1hp of 60
    // once the car is unlocked.
    Launch.Saved(("l0", 100), ("l1", 100), ("l2", 100), ("c0", 1), ("c0fuel", 1), ("c1hp", 60), ("co", 1200));
    Launch.ToGarage(1);
    Player.Tap("car_next");
    Assert.Equal("Car 2", Menu.I.car_label.text);
    Assert.Equal("1000", Menu.I.car_create_price.text);
    Assert.True(Menu.I.car_buy.activeSelf);
    Player.Tap("car_buy");
    Assert.Equal(1, Launch.Read("c1"));
    Assert.Equal(200, Menu.GetCoins());
    Assert.False(Menu.I.car_locked_block.activeSelf);
    Assert.Equal("60%", Menu.I.car_hp_value.text);
    Player.Tap("car_next");
    Assert.Equal("Car 3", Menu.I.car_label.text);
    // Car 3 costs 1800, more than the 200 left, so the no-money child window opens.
    Player.Tap("car_buy");
    Assert.Equal(Menu.I.w_garage_no_money, WindowGUI.current_child);
    Assert.Contains("1800", Menu.I.no_money_1_tm.text);
    // That child window holds the selection: car_prev leaves Car 3 in place.
    Player.Tap("car_prev");
    Assert.Equal("Car 3", Menu.I.car_label.text);
    Player.Tap("no_money_ok");
    Assert.Equal(Menu.I.w_donate, WindowGUI.current);
    Player.Tap("donate_cancel");
    Player.Tap("car_next");
    // Only levels 0 to 2 are saved, so Car 4 stays locked behind level 3.
    Assert.Equal("Car 4", Menu.I.car_label.text);
    Assert.False(Menu.I.car_buy.activeSelf);
    Assert.Equal("Finish level 3 to unlock this car.", Menu.I.car_locked_label.text);
    Player.Tap("car_prev");
    Player.Tap("car_prev");
    Player.Tap("car_prev");
    Assert.Equal("Car 1", Menu.I.car_label.text);
    Assert.Equal(-1, Launch.Read("c2"));
  }

  [Fact]
  public void A_car_not_owned_or_barred_by_the_level_mode_cannot_start() {
    // lc 2 opens the garage on Car 3, which is not owned, so there is no butt_go.
    Launch.Saved(("l0", 100), ("c0", 1), ("c1", 1), ("lc", 2));
    Launch.ToGarage(1);
    Assert.Equal("Car 3", Menu.I.car_label.text);
    Assert.Null(Player.Find("butt_go"));
    // butt_back leads to the map, so a level is picked without main_play.
    Player.Tap("butt_back");
    Launch.Pick(13);
    Player.Tap("map_go");
    Player.Tap("car_prev");
    // Car 2 is owned, yet level 13 bars it; Car 1 may start there.
    Assert.Equal("Car 2", Menu.I.car_label.text);
    Assert.Null(Player.Find("butt_go"));
    Player.Tap("car_prev");
    Assert.NotNull(Player.Find("butt_go"));
  }

  [Fact]
  public void Garage_upgrades_and_decals_are_bought_and_selected() {
    Launch.Saved(("l0", 100), ("c0", 1), ("co", 1000));
    Launch.ToGarage(1);
    Player.Tap("fuel");
    Assert.Equal(Menu.I.w_item_buy, WindowGUI.current_child);
    Assert.Equal("Fuel tank 1 lvl", Menu.I.item_title.text);
    Assert.Equal("200", Menu.I.item_price.text);
    Player.Tap("item_ok");
    Assert.Null(WindowGUI.current_child);
    Assert.Equal(800, Menu.GetCoins());
    Assert.Equal(1, Launch.Read("c0fuel"));
    ShopItem fuel = Menu.I.shop_items[0];
    Assert.Equal("400", fuel.price_label.text);
    // With one fuel level bought, the next price is 400 and the bar sits at 0.25, a quarter of the
    // four levels the last-upgrade fact ends at.
    Assert.Equal(0.25f, fuel.progress_bar.localScale.x, 3);
    Player.Tap("gun");
    Player.Tap("item_cancel");
    Assert.Null(WindowGUI.current_child);
    Assert.Equal(-1, Launch.Read("c0gun"));
    Player.Tap("butt_paint_or_upgrades");
    Assert.True(Menu.I.decals_panel.activeSelf);
    // Buying d_1 for 200 (600 left) also selects it as c0sd 1; d_empty clears the choice.
    Player.Tap("d_1");
    Assert.Equal("200", Menu.I.item_price.text);
    Player.Tap("item_ok");
    Assert.Equal(600, Menu.GetCoins());
    Assert.Equal(1, Launch.Read("c0d_1"));
    Assert.Equal(1, Launch.Read("c0sd"));
    Player.Tap("d_empty");
    Assert.Equal(-1, Launch.Read("c0sd"));
    // An owned decal is reselected with no buy window and no charge.
    Player.Tap("d_1");
    Assert.Null(WindowGUI.current_child);
    Assert.Equal(1, Launch.Read("c0sd"));
    Assert.Equal(600, Menu.GetCoins());
  }

  [Fact]
  public void Race_start_spends_global_fuel_or_opens_the_fuel_low_window() {
    // gf 0 is an empty global tank, so the start opens fuel-low.
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 1), ("gf", 0));
    Launch.ToGarage(1);
    Player.Tap("butt_go");
    Assert.Equal(Menu.I.w_fuel_low, WindowGUI.current);
    Player.Tap("fuel_low_cancel");
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);

    // A new profile without gf starts full at 10; the start spends one, and a second later level_1
    // is loaded.
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 1));
    Launch.ToGarage(1);
    Player.Tap("butt_go");
    Assert.Equal(9, Fuel.GetGlobalFuel());
    Assert.Equal("9/10", Fuel.I.fuel_value_label.text);
    Player.Wait(1);
    Assert.Equal("level_1", SceneManager.GetActiveScene().name);
    Assert.False(Menu.is_garage);
  }

  [Fact]
  public void Global_fuel_is_unlimited_with_the_fuel_pack() {
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 1), ("gf", 3));
    Launch.ToGarage(1);
    Assert.Equal("3/10", Fuel.I.fuel_value_label.text);
    // With AnswerPaid(true), buying d4 turns on unlimited fuel, shown as ∞.
    UnityEngine.Purchasing.BillingStore.AnswerPaid(true);
    Player.Tap("donate_button");
    Player.Tap("d4");
    Assert.True(Fuel.is_unlimit);
    Assert.Equal("\u221e", Fuel.I.fuel_value_label.text);
    Player.Tap("donate_cancel");
    Player.Tap("butt_go");
    // Starting with unlimited fuel saves gf as 10, a full tank, instead of spending from 3.
    Assert.Equal(10, Launch.Read("gf"));
    Launch.Start(keep_prefs: true);
    Assert.True(Fuel.is_unlimit);
    // BillingStore is static, so it is set back for the facts that follow.
    UnityEngine.Purchasing.BillingStore.Reset();
  }

  [Fact]
  public void Settings_are_toggled_and_kept() {
    Launch.ToMainMenu();
    Player.Tap("main_settings");
    Assert.Equal(Menu.I.w_settings, WindowGUI.current);
    // One tap on graphics_toggle takes the quality from High to ULTRA.
    Assert.Equal("High", Menu.I.graphics_quality_label.text);
    foreach (var button in new[] { "main_sound", "main_music", "graphics_toggle", "fps_toggle", "tilt_toggle", "notification_toggle",
      "vibration_toggle", "facebook_toggle", "twitter_toggle", "google_play_toggle", "lang_selector" }) {
      // The button name is the failure message when a tap finds nothing.
      Assert.True(Player.Tap(button), button);
    }
    // lang_selector, tapped last, switches to Russian (lang_id 1), so the labels read in Russian.
    Assert.Equal("Отключено", Menu.I.facebook_toggle_label.text);
    Assert.Equal("Отключено", Menu.I.google_play_toggle_label.text);
    Assert.Equal("Русский", Menu.I.setting_lang_text_mesh.text);
    Assert.True(Menu.I.cross_sound.activeSelf);
    Player.Tap("settings_close");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);

    Launch.Start(keep_prefs: true);
    Assert.False(Main.isSound);
    Assert.False(Main.isMusic);
    Assert.Equal(GFX.ULTRA, Main.GraphicsQuality);
    Assert.True(Main.isFPS);
    Assert.True(Main.isTiltWithButtons);
    Assert.Equal(0, MyNotifications.is_active);
    Assert.False(TouchSense.is_vibro_enabled);
    Assert.Equal(1, Translate.lang_id);
    Assert.True(Menu.I.cross_music.activeSelf);
  }

  [Fact]
  public void Achievements_window_counts_what_was_played() {
    Launch.Saved(("l0", 100), ("l1", 50), ("a1c", 4), ("a2c", 12));
    Player.Tap("main_achievements");
    Assert.Equal(Menu.I.w_achiements, WindowGUI.current);
    Assert.Equal("3/15", Menu.I.achievements_count_label.text);
    Assert.Equal("1/1", Menu.I.achievements[(int)AchivType.COMPLETE_TUTORIAL].progress_label.text);
    Assert.Equal("4/10", Menu.I.achievements[(int)AchivType.ZOMBIES_KILL].progress_label.text);
    // A count of 12 over a goal of 10 shows as 10/10, and opening the window saves that
    // achievement's a-key as 1.
    Assert.Equal("10/10", Menu.I.achievements[(int)AchivType.FLIPS].progress_label.text);
    Assert.Equal(1, Launch.Read("a" + (int)AchivType.FLIPS));
    Player.Tap("achiev_back");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
  }

  [Fact]
  public void About_exit_and_escape_go_back() {
    Launch.ToMainMenu();
    Player.Tap("main_credits");
    Assert.Equal(Menu.I.w_about, WindowGUI.current);
    // Twenty-five taps on the logo reveal the easter egg.
    for (int i = 0; i < 25; i++) {
      Player.Tap("about_main_logo");
    }
    Assert.True(Menu.I.w_about.GetComponent<AboutEasterEgg>().egg.activeSelf);
    Player.Tap("about_back");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    Player.Tap("main_credits");
    Player.Key(KeyCode.Escape);
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    // Escape on the main menu opens the exit window; Escape again closes it.
    Player.Key(KeyCode.Escape);
    Assert.Equal(Menu.I.w_exit, WindowGUI.current);
    Player.Key(KeyCode.Escape);
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    Player.Tap("game_exit");
    Player.Tap("exit_cancel");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    Assert.False(Application.quit_requested);
    Player.Tap("game_exit");
    Player.Tap("exit_ok");
    Assert.True(Application.quit_requested);
  }

  [Fact]
  public void Reset_profile_clears_progress_and_keeps_settings_and_purchases() {
    // Music and tilt are toggled before the reset to check that settings survive it.
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 2), ("co", 700), ("a0", 1), ("d4", 1), ("amf", 3), ("rm", 4), ("lang", 1));
    Player.Tap("main_settings");
    Player.Tap("main_music");
    Player.Tap("tilt_toggle");
    Player.Tap("settings_close");
    Player.Tap("main_reset");
    Assert.Equal(Menu.I.w_reset_profile, WindowGUI.current);
    Player.Tap("reset_cancel");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    Assert.Equal(700, Menu.GetCoins());
    Player.Tap("main_reset");
    Player.Tap("reset_ok");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    Assert.Equal(0, Menu.GetCoins());
    foreach (var key in new[] { "l0", "c0", "c0fuel", "a0" }) {
      Assert.Equal(-1, Launch.Read(key));
    }
    Assert.Equal(9, Main.current_car_id);
    // The settings, the language, rm and amf keep their values.
    Assert.Equal(1, Launch.Read("isMusic"));
    Assert.Equal(1, Launch.Read("isTiltWithButtons"));
    Assert.Equal(1, Launch.Read("lang"));
    Assert.Equal(4, Launch.Read("rm"));
    Assert.Equal(3, Launch.Read("amf"));
    // The kept d4 purchase still gives unlimited fuel after a relaunch.
    Launch.Start(keep_prefs: true);
    Assert.True(Fuel.is_unlimit);
    Assert.False(Main.isMusic);
    Assert.Equal(1, Translate.lang_id);
  }

  // A race started from the garage, left through the pause window, back in the garage.
  static void RaceAndBack() {
    Launch.ToGarage(1);
    Player.Tap("butt_go");
    // The waits let the race scene, and then the garage, load.
    Player.Wait(2);
    Player.Key(KeyCode.Escape);
    Assert.Equal(Menu.I.w_pause, WindowGUI.current);
    Player.Tap("pause_to_garage");
    Player.Wait(2);
  }

  [Fact]
  public void Rate_me_window_after_a_race() {
    // rm 10 brings the rate-me window after a race; later keeps rm, so the window comes again.
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 1), ("rm", 10));
    RaceAndBack();
    Assert.Equal(Menu.I.w_rate_me, WindowGUI.current);
    Player.Tap("rate_me_later");
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
    Assert.Equal(10, Launch.Read("rm"));

    Launch.Start(keep_prefs: true);
    RaceAndBack();
    // rate_me_now prints the store URL it opens and deletes rm.
    Assert.Contains("OpenURL market://details?id=com.talrinix.game.zombiederby2", Launch.Output(() => Player.Tap("rate_me_now")));
    Assert.Equal(-1, Launch.Read("rm"));

    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 1), ("rm", 20));
    RaceAndBack();
    // never deletes rm as well, and after a relaunch no rate-me window appears.
    Player.Tap("rate_me_never");
    Assert.Equal(-1, Launch.Read("rm"));
    Launch.Start(keep_prefs: true);
    RaceAndBack();
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
  }

  [Fact]
  public void Coins_are_capped_and_never_below_zero() {
    // 99990 plus 100 passes the cap, so coins stop at MaxCoins, shown as 99999; taking 100000 then
    // floors them at 0.
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 1), ("co", 99990));
    Launch.ToGarage(1);
    Menu.I.AddCoins(100, null, null);
    Assert.Equal(Menu.I.MaxCoins(), Menu.GetCoins());
    Assert.Equal("99999", Menu.I.coins_label.tm.text);
    Menu.I.DecreaseCoins(100000, "Test", "all");
    Assert.Equal(0, Menu.GetCoins());
    Assert.Equal("0", Menu.I.coins_label.tm.text);
  }

  [Fact]
  public void The_last_upgrade_level_is_bought_once_and_a_short_purse_opens_no_money() {
    // From fuel level 3 with 1700 coins, level 4 costs 1000 and leaves 700; as the top level, it
    // hides the price and later shows Bought without an ok button.
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 3), ("co", 1700));
    Launch.ToGarage(1);
    Player.Tap("fuel");
    Assert.Equal("1000", Menu.I.item_price.text);
    Player.Tap("item_ok");
    Assert.Equal(700, Menu.GetCoins());
    Assert.Equal(4, Launch.Read("c0fuel"));
    Assert.False(Menu.I.shop_items[0].price_label.gameObject.activeSelf);
    Player.Tap("fuel");
    Assert.Equal("Bought", Menu.I.buy_window_title.text);
    Assert.False(Menu.I.buy_button_item_ok.gameObject.activeSelf);
    Player.Tap("item_cancel");
    // The arm upgrade costs more than the 700 left, so no-money opens and nothing is charged.
    Player.Tap("arm");
    Player.Tap("item_ok");
    Assert.Equal(Menu.I.w_garage_no_money, WindowGUI.current_child);
    Assert.Contains("300", Menu.I.no_money_1_tm.text);
    Assert.Equal(700, Menu.GetCoins());
  }

  [Fact]
  public void Global_fuel_refills_over_time_up_to_the_full_tank() {
    // amf 2 makes the tank 12. gf_time set 750 s back (2 × 360 + 30) refills two units at one per
    // 360 s, taking 9 to 11. The timer starts with 5: because 330 s of the third step remain.
    Launch.Saved(("gf", 9), ("amf", 2));
    PlayerPrefs.SetString("gf_time", System.DateTime.Now.AddSeconds(-2 * 360 - 30).Ticks.ToString());
    Launch.Start(keep_prefs: true);
    Assert.Equal(11, Fuel.GetGlobalFuel());
    Assert.Equal("11/12", Fuel.I.fuel_value_label.text);
    Assert.StartsWith("5:", Fuel.I.fuel_timer_label.text);

    // An hour back fills the tank, empties the timer and removes gf_time.
    PlayerPrefs.SetString("gf_time", System.DateTime.Now.AddHours(-1).Ticks.ToString());
    Launch.Start(keep_prefs: true);
    Assert.Equal("12/12", Fuel.I.fuel_value_label.text);
    Assert.Equal(string.Empty, Fuel.I.fuel_timer_label.text);
    Assert.False(PlayerPrefs.HasKey("gf_time"));

    // Spending below full saves gf_time, which starts the timer again.
    Fuel.I.DecreaseGlobalFuel();
    Assert.Equal(11, Fuel.GetGlobalFuel());
    Assert.True(PlayerPrefs.HasKey("gf_time"));
    // 400 s passes one 360 s step, and a return from the background applies it, not only a launch.
    PlayerPrefs.SetString("gf_time", System.DateTime.Now.AddSeconds(-400).Ticks.ToString());
    Player.Background(true);
    Player.Background(false);
    Assert.Equal(12, Fuel.GetGlobalFuel());
  }

  [Fact]
  public void Missing_translation_shows_the_key_and_logs_an_error() {
    // An unknown key comes back as itself, with an error on the console; a known key is
    // translated.
    Launch.ToMainMenu();
    string text = null;
    string log = Launch.Output(() => text = Translate.I.DoTranslate("NO_SUCH_TEXT"));
    Assert.Equal("NO_SUCH_TEXT", text);
    Assert.Contains("Error: Translate: no text for key \"NO_SUCH_TEXT\"", log);
    Assert.Equal("Low", Translate.I.DoTranslate("GFX_LOW"));
  }
}
