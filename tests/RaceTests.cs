/*
 * Drives single races through the Player and Launch helpers and checks the HUD, hints, saved
 * values and windows each race leaves behind. Race seeds a profile with Launch.Saved, taps through
 * the menus to the gameplay window and returns the car. ToResults holds the accelerator until the
 * gameplay window closes and asserts the results window, and Restart starts the run again from
 * there. Hint, Z and Met read the state the tests assert on, and CarController.I and Menu.I are
 * read fresh after each launch. Each test starts with Race, once after a main-menu check, because
 * the taps that follow assume the gameplay window is current.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RaceTests {
  // A profile past the levels before this one (with the first car past the tutorial), with these saved values, at the start of that level's race.
  static CarController Race(int level, params (string key, int value)[] saved) {
    // Level 0 is the tutorial, so no car is owned yet; from level 1 on, car c0 is marked owned
    // with value 1.
    var owned = level > 0 ? new[] { ("c0", 1) } : new (string, int)[0];
    // One key per earlier level (l0 up to l(level-1)) is saved with 50 points, so level 3 gives
    // l0, l1 and l2 at 50 plus c0 at 1; the caller's pairs are appended after these.
    Launch.Saved(Enumerable.Range(0, level).Select(i => ("l" + i, 50)).Concat(owned).Concat(saved).ToArray());
    Player.Tap("main_play");
    Launch.Pick(level);
    Player.Tap("map_go");
    // With no owned car in the tutorial, the garage step with butt_go is not tapped.
    if (level > 0) {
      Player.Tap("butt_go");
    }
    Player.Wait(2);
    // The second intro window only shows on some launches, so it is dismissed only when it is
    // current.
    if (WindowGUI.current == Menu.I.w_intro_2) {
      Player.Tap("intro_2_go");
    }
    Assert.Equal(Menu.I.w_gameplay, WindowGUI.current);
    return CarController.I;
  }

  // The accelerator held (tilting the device as given) until the run ends, then the results.
  static void ToResults(float tilt = 0f) {
    Player.Tilt(tilt);
    // Each pass holds the accelerator for one second, so the run gets at most 300 seconds; the
    // loop also stops as soon as another window replaces gameplay.
    for (int i = 0; i < 300 && WindowGUI.current == Menu.I.w_gameplay; i++) {
      Player.Hold("butt_accel", 1f);
    }
    // Tilt is set back to level so later steps in the same test do not start with the device
    // tilted.
    Player.Tilt(0f);
    // Four seconds covers the delay between the run ending and the results window opening.
    Player.Wait(4f);
    Assert.Equal(Menu.I.w_complete, WindowGUI.current);
  }

  /// <summary>
  /// Starts the same level again from the results window without spending global fuel, then checks
  /// that gameplay is current after one second.
  /// </summary>
  static void Restart() {
    Player.Tap("restart_without_fuel");
    Player.Wait(1f);
    Assert.Equal(Menu.I.w_gameplay, WindowGUI.current);
  }

  static string Hint(HintType type) {
    // The enum's numeric value is used as the index into hints_instance, and the text is read from
    // that slot's text mesh.
    return Menu.I.hints_instance[(int)type].tm.text;
  }

  /// <summary>
  /// The car's world z is used as distance travelled along the level in the loops below.
  /// </summary>
  static float Z() {
    return CarController.I.transform.position.z;
  }

  /// <summary>
  /// Profile with gun and nitro upgrades at 3 and the tilt-buttons setting on, so butt_tilt_left
  /// and butt_tilt_right exist on the HUD.
  /// </summary>
  [Fact]
  public void Drive_accelerator_starts_the_race_hud_follows_nitro_gun_and_tilt_buttons_work() {
    var car = Race(1, ("c0gun", 3), ("c0nit", 3), ("isTiltWithButtons", 1));
    Assert.False(CarController.is_started);
    Assert.Equal("40", Menu.I.gun_ammo_label.text);
    Player.Hold("butt_accel", 2f);
    Assert.True(CarController.is_started);
    // After two seconds of throttle the speed label must read between 20 and 60.
    Assert.InRange(int.Parse(Menu.I.speed_label.text), 20, 60);
    float fuel = Menu.I.fuel_bar.localScale.x;
    // Two seconds of driving must have spent fuel yet left the bar above 0.01.
    Assert.InRange(fuel, 0.01f, 0.099f);
    Assert.True(Menu.I.progress_dist_line.localScale.x > 0.03f);
    Player.Tap("butt_fire");
    // One tap fires one round: 40 before, 39 after.
    Assert.Equal("39", Menu.I.gun_ammo_label.text);
    Assert.Null(GameObject.Find("zombie_walk"));
    Assert.Equal("5", Menu.I.coins_label_gameplay.tm.text);
    Player.Hold("butt_nitro", 1f);
    Assert.InRange(Menu.I.nitro_bar.localScale.x, 0.9f, 0.99f);
    // The fuel bar is compared exactly with the value read before the nitro hold, so holding nitro
    // alone must not burn fuel.
    Assert.Equal(fuel, Menu.I.fuel_bar.localScale.x);
    Player.Hold("butt_tilt_right", 0.5f);
    Assert.InRange(car.transform.eulerAngles.x, 0.05f, 5f);
    Player.Hold("butt_tilt_left", 1f);
    // Unity reports euler angles in 0 to 360, so a small nose-down pitch after tilting left shows
    // up as 355 to 359.95 instead of a negative number.
    Assert.InRange(car.transform.eulerAngles.x, 355f, 359.95f);
  }

  [Fact]
  public void Road_zombies_pay_with_combo_birds_pay_and_armor_breaks_barrels_and_boxes() {
    // Armor 1, wheels 2 and fuel 4 on the first car; the armor level is what lets barrels and
    // boxes break on contact.
    Race(1, ("c0arm", 1), ("c0wh", 2), ("c0fuel", 4));
    // Short 0.2 s holds stop close to 50 m, where the combo hint and the single barrel are
    // checked.
    while (Z() < 50f) {
      Player.Hold("butt_accel", 0.2f);
    }
    Assert.Equal("COMBO (X2)", Hint(HintType.combo));
    Assert.Single(GameObject.FindGameObjectsWithTag("barrel"));
    ToResults();
    Assert.Equal("FLYING BONUS", Hint(HintType.standart));
    // After the run none of the barrels, box packs or birds of the level remain.
    Assert.Empty(GameObject.FindGameObjectsWithTag("barrel"));
    Assert.Empty(GameObject.FindGameObjectsWithTag("wood_box_pack"));
    Assert.Empty(GameObject.FindGameObjectsWithTag("bird"));
    // Player.Show dumps the windows; the pattern needs the w_complete line marked current, then
    // any indented lines, then the points label at exactly 90.
    Assert.Matches(@"== w_complete \(current\)(\n  .*)*\n  complete_points_label: 90\n", Player.Show());
    Assert.Equal("4/2", Menu.I.complete_kill_zombies_label.text);
  }

  [Fact]
  public void Pit_and_going_too_slow_end_the_run() {
    // Level 5 with no upgrades and no tilt ends in the pit, so the run is wrecked, shows no time
    // and leaves l5 unsaved (-1).
    Race(5);
    ToResults();
    Assert.Equal("WRECKED!", Hint(HintType.big));
    Assert.Equal("- - -", Menu.I.complete_time_label.text);
    Assert.Equal(-1, Launch.Read("l5"));
    Restart();
    // A tenth of a second of throttle leaves the car crawling; after three seconds the too-slow
    // hint shows while gameplay is still current, and four seconds later the results open with the
    // car still short of 10 m.
    Player.Hold("butt_accel", 0.1f);
    Player.Wait(3f);
    Assert.Equal("TOO SLOW!", Hint(HintType.big_top));
    Assert.Equal(Menu.I.w_gameplay, WindowGUI.current);
    Player.Wait(4f);
    Assert.Equal(Menu.I.w_complete, WindowGUI.current);
    Assert.True(Z() < 10f);
  }

  [Fact]
  public void Checkpoints_on_the_survive_level_refill_fuel_nitro_and_ammo() {
    Race(9);
    // The lamp object is fetched before driving so the same object can be read before and after
    // the checkpoint at 100 m.
    var lamp = GameObject.Find("checkpoint_100").GetComponent<Checkpoint>().lamp;
    // Stopping just short of 85 m gives a fuel reading taken before the checkpoint.
    while (Z() < 85f) {
      Player.Hold("butt_accel", 0.2f);
    }
    float fuel = Menu.I.fuel_bar.localScale.x;
    Assert.False(lamp.activeSelf);
    // Another 1.5 s carries the car through the checkpoint, which must light the lamp, raise the
    // fuel bar above the 85 m reading and set ammo to 20.
    Player.Hold("butt_accel", 1.5f);
    Assert.True(lamp.activeSelf);
    Assert.Equal("CHECKPOINT", Hint(HintType.big_top));
    Assert.True(Menu.I.fuel_bar.localScale.x > fuel);
    Assert.Equal("20", Menu.I.gun_ammo_label.text);
    ToResults();
    // The survive level saves the distance reached under l9d; the label is rich text that starts
    // with a colour tag before the 400 m value.
    Assert.Equal(400, Launch.Read("l9d"));
    Assert.StartsWith("<color=#D9421EFF>400 m.", Menu.I.complete_surv_distance_label.text);
  }

  [Fact]
  public void Finish_opens_the_bunker_counts_the_coins_saves_progress_and_restarts() {
    // Fuel upgrade 4 on the first car so level 1 can be finished.
    Race(1, ("c0fuel", 4));
    var door = GameObject.Find("door").transform;
    while (!CarController.is_finished) {
      Player.Hold("butt_accel", 0.5f);
    }
    // The bunker door is checked 1.5 s after the finish, when it must have risen more than one
    // unit.
    Player.Wait(1.5f);
    Assert.True(door.localPosition.y > 1f);
    // The results window is awaited in 0.1 s steps so the coins label can be caught at "0" before
    // it counts up.
    while (WindowGUI.current != Menu.I.w_complete) {
      Player.Wait(0.1f);
    }
    Assert.Equal("0", Menu.I.complete_coins_label.text);
    Player.Wait(3f);
    string points = Menu.I.complete_points_label.text;
    // After three seconds the coins label has counted up to the points, and with no coins saved
    // the coin total equals them as well.
    Assert.Equal(points, Menu.I.complete_coins_label.text);
    Assert.Equal("100.00 %", Menu.I.complete_distance_label.text);
    Assert.Matches(@"^0:\d\d\.\d\d$", Menu.I.complete_time_label.text);
    Assert.True(Menu.I.new_record_stamp.gameObject.activeSelf);
    Assert.True(Menu.I.mission_complete_stamp.gameObject.activeSelf);
    Assert.False(Menu.I.recommended_car_block.activeSelf);
    Assert.Equal(points, Menu.GetCoins().ToString());
    Assert.Equal(points, Launch.Read("l1").ToString());
    // Finishing writes 40 under c0hp, and the zombie kill label starts with the saved a1c count.
    Assert.Equal(40, Launch.Read("c0hp"));
    Assert.StartsWith(Launch.Read("a1c") + "/", Menu.I.complete_kill_zombies_label.text);
    int fuel = Fuel.GetGlobalFuel();
    // A restart without fuel must leave the global fuel count unchanged and the car waiting for
    // the accelerator.
    Restart();
    Assert.False(CarController.is_started);
    // maxShootAng is kept as a cosine: cos 10° is about 0.985.
    Assert.Equal(Mathf.Cos(10f * Mathf.Deg2Rad), CarController.I.maxShootAng);
    Assert.Equal(fuel, Fuel.GetGlobalFuel());
    ToResults();
    // The second run's coins are added on top, so the total exceeds the first run's points.
    Assert.True(Menu.GetCoins() > int.Parse(points));
    Player.Tap("restart_with_fuel");
    Player.Wait(1f);
    // Restarting with fuel spends exactly one unit of global fuel.
    Assert.Equal(fuel - 1, Fuel.GetGlobalFuel());
    ToResults();
    Player.Tap("complete_to_garage");
    Player.Wait(1f);
    Assert.Equal("garage", SceneManager.GetActiveScene().name);
    // Leaving the results goes to the garage scene with the map window current.
    Assert.Equal(Menu.I.w_map, WindowGUI.current);
  }

  [Fact]
  public void Finish_animation_follows_the_finish_type() {
    foreach (int level in new[] { 4, 8 }) {
      // Each level gets the car with the same index as the last earlier level, with lc set to it:
      // level 4 uses c3, level 8 uses c7.
      Race(level, ("c" + (level - 1), 1), ("lc", level - 1));
      var vehicle = GameObject.Find("finish_vehicle").transform;
      Vector3 start = vehicle.position;
      // At most 100 half-second holds, so a run that never finishes still ends the loop.
      for (int i = 0; i < 100 && !CarController.is_finished; i++) {
        Player.Hold("butt_accel", 0.5f);
      }
      Player.Wait(5f);
      // Level 4's finish vehicle moves forward along z, while level 8's rises along y with no
      // window shown during the animation.
      if (level == 4) {
        Assert.True(vehicle.position.z > start.z + 1f);
      } else {
        Assert.True(vehicle.position.y > start.y + 1f);
        Assert.Null(WindowGUI.current);
      }
      // The longer level 8 animation needs 13 more seconds before the results window, level 4
      // needs 2.
      Player.Wait(level == 4 ? 2f : 13f);
      Assert.Equal(Menu.I.w_complete, WindowGUI.current);
    }
  }

  [Fact]
  public void Pause_by_button_escape_or_leaving_the_game_resumes_or_goes_to_the_garage() {
    Race(1);
    Player.Hold("butt_accel", 1f);
    Player.Tap("butt_pause");
    Assert.Equal(Menu.I.w_pause, WindowGUI.current);
    // The position read on pause must not change during a second of waiting, then grow once Escape
    // resumes the race.
    float z = Z();
    Player.Wait(1f);
    Assert.Equal(z, Z());
    Player.Key(KeyCode.Escape);
    Assert.Equal(Menu.I.w_gameplay, WindowGUI.current);
    Assert.True(Z() > z);
    Player.Key(KeyCode.Escape);
    Assert.Equal(Menu.I.w_pause, WindowGUI.current);
    Player.Tap("pause_cancel");
    Assert.Equal(Menu.I.w_gameplay, WindowGUI.current);
    Assert.Equal(1f, Time.timeScale);
    // Sending the app to the background and back must bring up the pause window on its own.
    Player.Background(true);
    Player.Background(false);
    Assert.Equal(Menu.I.w_pause, WindowGUI.current);
    Player.Tap("pause_cancel");
    Player.Tap("butt_pause");
    // Leaving from pause goes to the garage scene with the garage window, unlike the results
    // route, which shows the map.
    Player.Tap("pause_to_garage");
    Player.Wait(1f);
    Assert.Equal("garage", SceneManager.GetActiveScene().name);
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
  }

  [Fact]
  public void Revive_after_the_bomb_counts_down_restores_the_car_or_goes_to_the_results() {
    // Level 6 is driven twice: first the revive offer is declined, then it is taken after a
    // restart.
    Race(6, ("c0fuel", 4));
    foreach (string answer in new[] { "revive_cancel", "rewarded_revive" }) {
      while (!CarController.is_gameover) {
        Player.Hold("butt_accel", 0.2f);
      }
      Assert.Equal("CRASH!", Hint(HintType.big));
      // The crash hint shows at once; the revive window opens within 3.2 s with the countdown at
      // 5, and two seconds later it reads 3.
      Player.Wait(3.2f);
      Assert.Equal(Menu.I.w_revive, WindowGUI.current);
      Assert.Equal("5", Menu.I.revive_timer.text);
      Player.Wait(2f);
      Assert.Equal("3", Menu.I.revive_timer.text);
      Player.Tap(answer);
      if (answer == "revive_cancel") {
        Player.Wait(3f);
        Assert.Equal(Menu.I.w_complete, WindowGUI.current);
        // Declining ends the run at the crash point, 44.67 % of the level.
        Assert.Equal("44.67 %", Menu.I.complete_distance_label.text);
        Restart();
      }
    }
    // After the rewarded revive the race continues in gameplay, with the game-over flag cleared
    // and no bomb left in the level.
    Assert.Equal(Menu.I.w_gameplay, WindowGUI.current);
    Assert.False(CarController.is_gameover);
    Assert.Empty(GameObject.FindGameObjectsWithTag("bomb"));
    // The helicopter is fetched before the finish so its enabled state can be checked after the
    // results.
    var helicopter = GameObject.Find("finish_vehicle").GetComponent<Helicopter>();
    ToResults();
    Assert.True(helicopter.enabled);
    Assert.Equal("100.00 %", Menu.I.complete_distance_label.text);
  }

  [Fact]
  public void Tutorial_steps_through_its_pages_ends_in_the_water_and_help_shows_the_learnt_pages() {
    Race(0);
    // The five tutorial pages appear in this order while driving; each must be dismissed by the
    // action it teaches.
    foreach (HelpPage page in new[] { HelpPage.accel, HelpPage.fire, HelpPage.nitro, HelpPage.tilt, HelpPage.fuel }) {
      // Up to 100 holds of 0.2 s until the help window opens as the child window.
      for (int i = 0; i < 100 && WindowGUI.current_child != Menu.I.w_help; i++) {
        Player.Hold("butt_accel", 0.2f);
      }
      Assert.True(Menu.I.help_items[(int)page].go.activeSelf);
      // Waiting 1.6 s before acting, so the action lands after the page is ready to be dismissed.
      Player.Wait(1.6f);
      if (page == HelpPage.tilt) {
        Player.Tilt(1f);
        Player.Wait(0.5f);
        Player.Tilt(0f);
      } else {
        // Fire and nitro pages take their own buttons; accel and fuel pages take the accelerator.
        Player.Hold(page == HelpPage.fire ? "butt_fire" : page == HelpPage.nitro ? "butt_nitro" : "butt_accel", 0.3f);
      }
      Assert.Null(WindowGUI.current_child);
      // Each learnt page is saved as h plus the page's numeric value, set to 1.
      Assert.Equal(1, Launch.Read("h" + (int)page));
    }
    ToResults();
    Assert.True(GameObject.Find("water_splash").activeSelf);
    // The tutorial ends in water: the splash is shown and the car's rigidbody drag reads 10.
    Assert.Equal(10f, CarController.I.rig.drag);
    // No restart and no rewarded-coins button after the tutorial run.
    Assert.False(Menu.I.restart_button.activeSelf);
    Assert.Null(Player.Find("coins_rewarded_button"));
    Player.Tap("complete_to_garage");
    Player.Tap("intro_1_go");
    Player.Wait(1f);
    Launch.Pick(1);
    Player.Tap("map_go");
    Assert.Equal("Car 1", Menu.I.car_label.text);
    Assert.True(Menu.I.car_buy.activeSelf);
    // The first car is offered at a price of 0, and butt_go only appears once it is bought.
    Assert.Equal("0", Menu.I.car_create_price.text);
    Assert.NotEmpty(Menu.I.car_hp_value.text);
    Assert.Null(Player.Find("butt_go"));
    Player.Tap("car_buy");
    Assert.NotNull(Player.Find("butt_go"));
    Player.Tap("help");
    Assert.Equal(Menu.I.w_help, WindowGUI.current);
    // Next, next, prev moves the help pages to 1, 2 and back to 1.
    foreach (var (button, page) in new[] { ("help_page_next", 1), ("help_page_next", 2), ("help_page_prev", 1) }) {
      Player.Tap(button);
      Assert.True(Menu.I.help_items[page].go.activeSelf);
    }
    Player.Tap("help_close");
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
  }

  [Fact]
  public void Save_fuel_window_when_the_accelerator_is_held_all_the_time() {
    // Second car with fuel upgrade 4 on level 2.
    Race(2, ("c1", 1), ("lc", 1), ("c1fuel", 4));
    // 79 s of nonstop throttle must not yet trigger the save-fuel window; three more seconds must.
    Player.Hold("butt_accel", 79f);
    Assert.Equal(Menu.I.w_gameplay, WindowGUI.current);
    Player.Hold("butt_accel", 3f);
    Assert.Equal(Menu.I.w_save_fuel, WindowGUI.current);
    // The save-fuel window stops time, with timeScale 0 until it is closed.
    Assert.Equal(0f, Time.timeScale);
    Player.Tap("save_fuel_ok");
    Assert.Equal(Menu.I.w_gameplay, WindowGUI.current);
    Assert.Equal(1f, Time.timeScale);
  }

  [Fact]
  public void Level_decor_background_follows_and_recycles_the_witch_flies_and_the_network_manager_stands() {
    Launch.ToMainMenu();
    // The main menu holds exactly one network manager, and the multiplayer window shows its
    // waiting text in the log.
    Assert.Single(UnityEngine.Object.FindObjectsOfType<MyNetworkManager>());
    Menu.I.ShowMultiplayerWindow(false);
    Assert.Equal(Menu.I.w_multiplayer, WindowGUI.current);
    Assert.Equal("Очікування гравців...", Menu.I.multiplayer_logs.text);
    Race(21);
    var witch = GameObject.Find("moon_witch").transform;
    var xs = new System.Collections.Generic.HashSet<float>();
    // Over 300 frames the witch's x must take more than three distinct values, so it keeps moving.
    for (int i = 0; i < 300; i++) {
      Player.Frame();
      xs.Add(witch.localPosition.x);
    }
    Assert.True(xs.Count > 3);
    Race(2, ("c0fuel", 4));
    // The background pieces are fetched once at the start, so the same objects are compared after
    // driving to 700 m.
    var parts = UnityEngine.Object.FindObjectsOfType<MoveBackground>();
    float first = parts.Min(p => p.transform.position.z);
    while (Z() < 700f) {
      Player.Hold("butt_accel", 2f);
    }
    Assert.True(parts.Min(p => p.transform.position.z) > first + 100f);
    // A piece with move_index above 0 ahead of the car has been moved forward after falling
    // behind.
    Assert.Contains(parts, p => p.move_index > 0 && p.transform.position.z > Z());
  }

  [Fact]
  public void Points_tasks_and_stars_are_saved_and_a_record_needs_more_points() {
    // Third car with wheels 2 on level 3.
    Race(3, ("c2", 1), ("lc", 2), ("c2wh", 2));
    // Holding full tilt turns the car over, which scores the flip hint.
    ToResults(1f);
    Assert.Equal("FLIP", Hint(HintType.big));
    int points = int.Parse(Menu.I.complete_points_label.text);
    Assert.Equal(points, Launch.Read("l3"));
    // Tasks are saved per level as l3t0, l3t1 and l3t2; the first holds a count of at least 2, the
    // others 1.
    Assert.True(Launch.Read("l3t0") >= 2);
    Assert.Equal(1, Launch.Read("l3t1"));
    Assert.Equal(1, Launch.Read("l3t2"));
    Assert.True(Menu.I.complete_stars_block.activeSelf);
    Assert.All(Menu.I.complete_stars, s => Assert.Equal(Color.white, s.material.color));
    Assert.True(Menu.I.new_record_stamp.gameObject.activeSelf);
    Restart();
    ToResults();
    // A plain second run scores less, so neither the saved points nor the stamp change, and the
    // task flag stays at 1.
    Assert.True(int.Parse(Menu.I.complete_points_label.text) < points);
    Assert.False(Menu.I.new_record_stamp.gameObject.activeSelf);
    Assert.Equal(points, Launch.Read("l3"));
    Assert.Equal(1, Launch.Read("l3t2"));
    Player.Tap("complete_to_garage");
    Player.Wait(1f);
    var level = Menu.I.levels[3];
    // On the map, level 3's point turns green and its stars white.
    Assert.Equal(Menu.I.map_point_green, level.point_ren.material.color);
    Assert.All(level.stars, s => Assert.Equal(Color.white, s.material.color));
  }

  [Fact]
  public void Another_car_scores_without_tasks_or_record_and_a_roof_landing_crashes_and_recommends_the_car() {
    // Level 3 with only the default car.
    var car = Race(3);
    ToResults(1f);
    Assert.Equal("CRASH!", Hint(HintType.big));
    // A roof landing disables every wheel collider on the car.
    Assert.DoesNotContain(CarController.I.GetComponentsInChildren<WheelCollider>(), w => w.enabled);
    Assert.True(Menu.I.recommended_car_block.activeSelf);
    Assert.Equal("Car 3", Menu.I.recommended_car_name.text);
    // The crash leaves l3 unsaved and recommends car 3 for the level.
    Assert.Equal(-1, Launch.Read("l3"));
    Restart();
    ToResults();
    Assert.Equal(int.Parse(Menu.I.complete_points_label.text), Launch.Read("l3"));
    // The next run saves its points, yet l3t0 stays at -1 and no record stamp shows, while the
    // recommendation block is hidden.
    Assert.Equal(-1, Launch.Read("l3t0"));
    Assert.False(Menu.I.new_record_stamp.gameObject.activeSelf);
    Assert.False(Menu.I.recommended_car_block.activeSelf);
  }

  [Fact]
  public void Fuel_burning_out_ends_the_run_and_the_last_global_fuel_leaves_no_restart() {
    // One unit of global fuel, spent by this race, so the results offer no restart of either kind.
    Race(2, ("gf", 1));
    Player.Hold("butt_accel", 9f);
    Assert.Equal(Menu.I.w_gameplay, WindowGUI.current);
    // After nine seconds the fuel-out hint shows while gameplay is still current.
    Assert.Equal("FUEL IS OUT!", Hint(HintType.big));
    Player.Hold("butt_accel", 3f);
    Assert.Equal(0f, Menu.I.fuel_bar.localScale.x);
    float z = Z();
    // With the bar at 0 the car still moves on for two seconds before the run ends.
    Player.Hold("butt_accel", 2f);
    Assert.True(Z() > z);
    ToResults();
    Assert.Equal(-1, Launch.Read("l2"));
    Assert.NotEqual("100.00 %", Menu.I.complete_distance_label.text);
    Assert.Null(Player.Find("restart_with_fuel"));
    Assert.Null(Player.Find("restart_without_fuel"));
  }

  // The element of the level with this tag, as the car left it.
  static T Met<T>(string tag) where T : Component {
    // Takes the first object with the tag, so a tag with no objects throws on the index;
    // GetComponent gives null if that object lacks T.
    return GameObject.FindGameObjectsWithTag(tag)[0].GetComponent<T>();
  }

  [Fact]
  public void Road_elements_break_push_pay_throw_the_car_up_and_end_the_race_as_their_code_says() {
    var tags = new[] { "wood_box", "metal_box", "barrel_big", "bat", "barrel_with_corpses", "barrel_throw" };
    // Counts what remains of the breakable elements: objects with these tags plus tank and
    // with_barrel zombies.
    Func<int> left = () => tags.Sum(tag => GameObject.FindGameObjectsWithTag(tag).Length)
      + UnityEngine.Object.FindObjectsOfType<Zombie>().Count(z => z.type == ZombieType.tank || z.type == ZombieType.with_barrel);
    int met = 0;
    foreach (int level in new[] { 3, 4, 7, 13, 14, 16, 18 }) {
      // Levels above 12 use the car whose index is level minus 13 (13 uses c0, 14 c1, 16 c3, 18
      // c5); the rest use c0.
      int car = level > 12 ? level - 13 : 0;
      Race(level, ("c" + car, 1), ("lc", car));
      // Counted before driving, so met sums how many elements each level starts with.
      met += left();
      float top = 0f;
      for (int i = 0; i < 200 && !CarController.is_finished; i++) {
        Player.Hold("butt_accel", 0.2f);
        // Keeps the highest y reached, for level 16's check that the car was thrown above 8.
        top = Mathf.Max(top, CarController.I.transform.position.y);
      }
      // Read before ToResults, which keeps holding the accelerator and could change the value.
      float finish_accel = CarController.accel;
      ToResults();
      // Every counted element must be gone by the results.
      Assert.Equal(0, left());
      switch (level) {
      case 4:
        var circle = Met<TramplinCircle>("tramplin_circle");
        Assert.True(circle.objects_on[0].activeSelf && !circle.objects_off[0].activeSelf);
        break;
      case 7:
        Assert.True(Met<SnowMan>("snow_man").smoke.activeSelf);
        Assert.Equal(GameObject.Find("ice_crystals").transform, IceCrystal.last_crystal);
        break;
      case 13:
        Assert.True(Met<DynamicAccessor>("wood_barier").obj.activeSelf);
        Assert.True(Vector3.Angle(Vector3.up, Met<TramplinBarrel>("tramplin_barrel").tramplin.up) < 1f);
        Assert.Equal(1.01f, finish_accel);
        break;
      case 14:
        // On level 14 the accel value reads -1 after the results.
        Assert.Equal(-1f, CarController.accel);
        break;
      case 16:
        Assert.True(top > 8f);
        Assert.False(GameObject.Find("ramp").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0.5f, finish_accel);
        break;
      case 18:
        Assert.True(Met<DynamicAccessor>("bus").obj.activeSelf);
        break;
      }
    }
    // Across the seven levels, eight breakable elements in all.
    Assert.Equal(8, met);
  }

  [Fact]
  public void The_fire_gun_of_car_2_breaks_level_7s_ice_crystal_and_the_race_goes_on() {
    // Second car with gun upgrade 3 on level 7.
    Race(7, ("c1", 1), ("lc", 1), ("c1gun", 3));
    var crystal = Met<IceCrystal>("ice_crystal");
    // past the barrel, a few metres before the crystal
    for (int i = 0; i < 100 && Z() < crystal.transform.position.z - 6f; i++) {
      Player.Hold("butt_accel", 0.1f);
    }
    Player.Tap("butt_fire");
    // One shot from short range must hide the crystal's whole model, and the race then goes on to
    // a saved result.
    Assert.False(crystal.whole.activeSelf);
    ToResults();
    Assert.True(Launch.Read("l7") > 0);
  }

  [Fact]
  public void Transport_level_with_car_3_carries_its_three_canisters_to_the_finish() {
    // Third car on level 10.
    Race(10, ("c2", 1), ("lc", 2));
    ToResults();
    // All three canisters reach the finish: the label reads 3/3, the mission stamp shows, the
    // failed stamp is hidden and l10c is 3.
    Assert.Equal("3/3", Menu.I.fuel_canister_label.text);
    Assert.True(Menu.I.mission_complete_stamp.gameObject.activeSelf);
    Assert.False(Menu.I.mission_failed_stamp.activeSelf);
    Assert.Equal(3, Launch.Read("l10c"));
  }
}
