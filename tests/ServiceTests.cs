/*
 * Checks the services around the races: rewarded videos and their cooldowns, store purchases and
 * restores, ad logs, ratings and saves held by the game server, ghost replays, screenshots, social
 * links, notifications, the cheats window and the consent flow on first launch. Profiles are
 * seeded with Launch.Saved or written inside Launch.Installed, and Launch.Output captures what a
 * block of taps logs so a test can look for expected lines. Loaded gives the server time to answer
 * and follows each step that waits on it. BillingStore and LocalNotifications are reset at the
 * start of the tests that read them.
 */
using System;
using System.IO;
using System.Linq;
using DeviceServices;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests {
  // A fresh install on another device, after the game server restarted.
  static void NewDevice() {
    // The prefs file is moved to other.prefs in the same directory, so the next start sees an
    // empty profile.
    Launch.prefs = Path.Combine(Path.GetDirectoryName(Launch.prefs), "other.prefs");
    PhpServer.Stop();
    // The second argument is true here as in the other relaunches, and the platform is Google
    // Play.
    Launch.Start(SN_PLATFORM.GOOGLE_PLAY, true);
  }

  // Waiting, as a player does, until the game server has answered.
  static void Loaded() {
    Player.Wait(0.2f);
    // The short waits on both sides let the request go out before the answer is released and the
    // menus take it in afterwards.
    Launch.ServerAnswered();
    Player.Wait(0.2f);
  }

  /// <summary>
  /// Garage to gameplay: tapping go, waiting for the level and dismissing the second intro without
  /// checking it.
  /// </summary>
  static void Go() {
    Player.Tap("butt_go");
    Player.Wait(2);
    Player.Tap("intro_2_go");
  }

  // Level 1 at full speed, to the results.
  static void Race() {
    Go();
    // Fifteen seconds of throttle, then four more for the results window to open.
    Player.Hold("butt_accel", 15);
    Player.Wait(4);
    Assert.Equal(Menu.I.w_complete, WindowGUI.current);
  }

  // Driving with an eye on the speedometer (km/h) to the end of the run.
  static void Cruise(int speed) {
    while (WindowGUI.current == Menu.I.w_gameplay) {
      // The speed label is parsed as an integer, so it must show digits only.
      if (int.Parse(Menu.I.speed_label.text) < speed) {
        // Short 0.05 s bursts keep the speed near the target instead of racing on.
        Player.Hold("butt_accel", 0.05f);
      } else {
        Player.Wait(0.3f);
      }
    }
    Player.Wait(4);
    Assert.Equal(Menu.I.w_complete, WindowGUI.current);
  }

  // From the results back to the garage of level 1 (past the rate-me window the first finish brings).
  static void BackToGarage() {
    Player.Tap("complete_to_garage");
    Player.Wait(1);
    // The rate-me window comes up after the first finish and is postponed here.
    Player.Tap("rate_me_later");
    Launch.Pick(1);
    Player.Tap("map_go");
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
  }

  [Fact]
  public void Rewarded_videos_give_the_upgrade_offered_at_the_last_launch_coins_and_fuel() {
    // Profile with gun and nitro at 1, no global fuel (gf 0) and 100 coins; the eight-second waits
    // let the rewarded offers load.
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 4), ("c0gun", 1), ("c0nit", 1), ("lcb", 0), ("co", 100), ("gf", 0));
    Launch.ToGarage(1);
    Player.Wait(8);
    Player.Tap("wh");
    // The wheels upgrade is offered for a rewarded video.
    Assert.NotNull(Player.Find("item_ok_rewarded"));
    // The next launch keeps the wheels offer, though the gun and the nitro, back at level 0, could be offered again.
    Main.SET_SecurePlayersPrefs("c0gun", 0);
    Main.SET_SecurePlayersPrefs("c0nit", 0);
    Launch.Start(keep_prefs: true);
    Launch.ToGarage(1);
    Player.Wait(8);
    foreach (var item in new[] { "gun", "nit", "wh" }) {
      Player.Tap(item);
      // Player.Tap returns whether the button was there; only the wheels keep the rewarded offer.
      Assert.Equal(item == "wh", Player.Tap("item_ok_rewarded"));
      Player.Tap("item_cancel");
    }
    // The rewarded video granted wheels level 1 while coins stayed at 100.
    Assert.Equal(1, Launch.Read("c0wh"));
    Assert.Equal(100, Menu.GetCoins());
    Player.Tap("donate_button");
    Assert.True(Player.Tap("donate_coins_rewarded"));
    // The rewarded donate video adds 250 coins: 100 becomes 350.
    Assert.Equal(350, Menu.GetCoins());
    Player.Tap("donate_cancel");
    Player.Tap("butt_go");
    // With no global fuel, going to the race opens the low-fuel window; its rewarded video sets
    // global fuel to 10.
    Assert.Equal(Menu.I.w_fuel_low, WindowGUI.current);
    Assert.True(Player.Tap("rewarded_fuel"));
    Assert.Equal(10, Fuel.GetGlobalFuel());
    Race();
    int coins = Menu.GetCoins();
    Assert.True(Player.Tap("coins_rewarded_button"));
    // The rewarded-coins button on the results adds Menu.coins_rewarded and shows it as a plus
    // suffix on the coins label.
    Assert.Equal(coins + Menu.coins_rewarded, Menu.GetCoins());
    Assert.EndsWith("+" + Menu.coins_rewarded, Menu.I.complete_coins_label.text);
  }

  [Fact]
  public void Rewarded_cooldowns_hold_the_offers_back() {
    // One hour from now, formatted with DateTime.ToString, is written into every rewarded cooldown
    // key.
    string later = DateTime.Now.AddHours(1).ToString();
    Launch.Installed(SN_PLATFORM.GOOGLE_PLAY, () => {
      foreach (var key in new[] { "gdpr", "c0", "lcb" }) {
        Main.SET_SecurePlayersPrefs(key, key == "lcb" ? 0 : 1);
      }
      Main.SET_SecurePlayersPrefs("l0", 100);
      Main.SET_SecurePlayersPrefs("l1", 100);
      Main.SET_SecurePlayersPrefs("c0fuel", 4);
      // One unit of global fuel allows a single race before the low-fuel window.
      Main.SET_SecurePlayersPrefs("gf", 1);
      foreach (var key in new[] { "reward_time", "donate_reward_time", "fuel_reward", "upgrade_reward" }) {
        PlayerPrefs.SetString(key, later);
      }
    });
    Launch.ToGarage(1);
    Player.Wait(8);
    foreach (var item in new[] { "gun", "nit", "wh" }) {
      Player.Tap(item);
      Assert.False(Player.Tap("item_ok_rewarded"));
      Player.Tap("item_cancel");
    }
    Player.Tap("donate_button");
    Assert.False(Player.Tap("donate_coins_rewarded"));
    // The timer shows the time left as hours, minutes and seconds, so with an hour set it starts
    // with 0:59:.
    Assert.StartsWith("0:59:", Menu.I.donate_coins_rewarded_timer.text);
    Player.Tap("donate_cancel");
    Race();
    Assert.False(Player.Tap("coins_rewarded_button"));
    Assert.StartsWith("0:59:", Menu.I.coins_rewarded_label.text);
    // After the one race, going again opens the low-fuel window, whose rewarded fuel is on
    // cooldown too.
    BackToGarage();
    Player.Tap("butt_go");
    Assert.Equal(Menu.I.w_fuel_low, WindowGUI.current);
    Assert.False(Player.Tap("rewarded_fuel"));
  }

  [Fact]
  public void Donate_window_sends_items_to_the_store_which_answers_unpaid() {
    BillingStore.Reset();
    // Three attempts saved for level 1 under l1att, with 100 coins.
    Launch.Saved(("l0", 100), ("l1att", 3), ("co", 100));
    Launch.ToGarage(1);
    Player.Tap("donate_button");
    Assert.Equal(Menu.I.w_donate, WindowGUI.current);
    // No d1 button; d3 to d10 can all be tapped.
    Assert.Null(Player.Find("d1"));
    for (int i = 3; i <= 10; i++) {
      Assert.True(Player.Tap("d" + i));
    }
    // The store answers unpaid, so coins stay at 100 and d4 stays unset.
    Assert.Equal(100, Menu.GetCoins());
    Assert.Equal(-1, Launch.Read("d4"));
    Player.Tap("restore_purchase");
    Assert.Equal(Menu.I.w_restore_purchases, WindowGUI.current);
    // Restoring with nothing paid shows the translated failure text.
    Assert.Equal(Translate.I.DoTranslate("RESTORE_PURCHASES_FAIL"), Menu.I.w_restore_purchases_label.text);
    Player.Tap("restore_purchases_cancel");
    Player.Tap("donate_cancel");
    Player.Tap("starter_pack_button");
    Assert.Equal(Menu.I.w_starter_pack, WindowGUI.current);
    // Buying from the starter pack logs the declined payment for pack 6 and saves nothing.
    Assert.Contains("donate_pack_6: payment declined", Launch.Output(() => Player.Tap("d6")));
    Assert.Equal(-1, Launch.Read("d6"));
    Player.Tap("starter_pack_close");
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
    Player.Tap("butt_back");
    // The halloween pack is opened from the map of level 21 and closes back to the map.
    Launch.Pick(21);
    Player.Tap("halloween_pack_button");
    Assert.Equal(Menu.I.w_halloween_pack, WindowGUI.current);
    Player.Tap("halloween_pack_close");
    Assert.Equal(Menu.I.w_map, WindowGUI.current);
  }

  [Fact]
  public void A_paid_purchase_grants_its_item_and_is_restored_on_another_device() {
    BillingStore.Reset();
    Launch.Saved(("l0", 100), ("co", 100));
    // From here the store answers every purchase as paid.
    BillingStore.AnswerPaid(true);
    Launch.ToGarage(1);
    Player.Tap("donate_button");
    Player.Tap("d5");
    // Pack d5 adds 5000 coins: 100 becomes 5100.
    Assert.Equal(5100, Menu.GetCoins());
    Player.Tap("d4");
    Assert.Equal(1, Launch.Read("d4"));
    Assert.True(Fuel.is_unlimit);
    // Once d4 is owned, with unlimited fuel on, its button can no longer be tapped.
    Assert.False(Player.Tap("d4"));
    // A fresh profile with only l0 set, like a new device.
    Launch.Saved(("l0", 100));
    Launch.ToGarage(1);
    Player.Tap("donate_button");
    Player.Tap("restore_purchase");
    Assert.Equal(Translate.I.DoTranslate("RESTORE_PURCHASES_OK"), Menu.I.w_restore_purchases_label.text);
    Assert.Equal(1, Launch.Read("d4"));
    // Restoring brings back d4 but not the coins of d5, so the fresh profile has 0 coins.
    Assert.Equal(0, Menu.GetCoins());
    // The paid answers are reset so tests run later see unpaid answers again.
    BillingStore.Reset();
  }

  [Fact]
  public void Ads_banner_on_pause_and_results_interstitial_and_promo_back_in_the_garage() {
    // Two units of global fuel for the two races of this test.
    Launch.Saved(("l0", 100), ("l1", 100), ("c0", 1), ("c0fuel", 4), ("gf", 2));
    Launch.ToGarage(1);
    // Pausing shows the bottom banner, and cancelling the pause hides it.
    Assert.Contains("banner 468x60 at Bottom shown", Launch.Output(() => {
      Go();
      Player.Hold("butt_accel", 1);
      Player.Tap("butt_pause");
    }));
    Assert.Equal(Menu.I.w_pause, WindowGUI.current);
    Assert.Contains("Bottom hidden", Launch.Output(() => Player.Tap("pause_cancel")));
    // The results window shows the banner again.
    Assert.Contains("Bottom shown", Launch.Output(() => {
      Player.Hold("butt_accel", 15);
      Player.Wait(4);
    }));
    Assert.Equal(Menu.I.w_complete, WindowGUI.current);
    // Three minutes on the results before leaving, so that leaving shows an interstitial or a
    // video.
    Player.Wait(180);
    string log = Launch.Output(() => {
      Player.Tap("complete_to_garage");
      Player.Wait(1);
    });
    Assert.Contains("Bottom hidden", log);
    // Either log line satisfies the pattern.
    Assert.Matches("Chartboost: interstitial|Unity Ads: video ", log);
    Launch.Pick(1);
    Player.Tap("map_go");
    Race();
    Assert.Contains("Unity Ads: promoPack1", Launch.Output(() => {
      Player.Tap("complete_to_garage");
      Player.Wait(1);
    }));
    // After the second race the first promo pack is shown on the way back, and promoPack1 is saved
    // as 1.
    Assert.Equal(1, Launch.Read("promoPack1"));
  }

  [Fact]
  public void Rating_window_shows_the_server_rating_by_tab_and_filter() {
    Launch.Saved(("l0", 100), ("c0", 1));
    // Level 9 is the survive level, whose run of 30 s gives a result in metres.
    Launch.ToGarage(9);
    Player.Tap("butt_go");
    Player.Wait(2);
    Player.Hold("butt_accel", 30);
    Player.Wait(5);
    Loaded();
    Assert.Equal(Menu.I.w_complete, WindowGUI.current);
    Player.Tap("complete_to_garage");
    Loaded();
    Player.Tap("map_back");
    Player.Tap("main_rating");
    Loaded();
    var rating = RatingController.I;
    Assert.Equal("1.", rating.rating_pos.text);
    Assert.Contains("Player 1", rating.rating_name.text);
    // The player's own 400 m result heads the global rating and is the same under the local
    // filter.
    Assert.Equal("400 m.", rating.rating_points.text);
    Player.Tap("rating_filter_local");
    Loaded();
    Assert.Equal("400 m.", rating.rating_points.text);
    Assert.Equal(rating.tab_selected_color, rating.segment_local.material.color);
    Player.Tap("tab_1/rating_tab");
    Loaded();
    // The second tab has no entries, so the name is empty and the translated empty-rating text
    // shows.
    Assert.Equal(string.Empty, rating.rating_name.text);
    Assert.Equal(Translate.I.DoTranslate("RATING_EMPTY"), rating.rating_error_label.text);
  }

  [Fact]
  public void A_result_saved_on_the_server_comes_back_in_the_halloween_ratings() {
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 4));
    Launch.ToGarage(21);
    Player.Tap("butt_go");
    Player.Wait(2);
    Player.Hold("butt_accel", 15);
    Player.Wait(4);
    Loaded();
    // The halloween level saves three pumpkins under l21p, and the survive rating on the results
    // shows that score.
    Assert.Equal(3, Launch.Read("l21p"));
    Assert.Equal("Player 1", Menu.I.rating_surv_name.text);
    Assert.Equal("3", Menu.I.rating_surv_points.text);
    Player.Tap("complete_to_garage");
    Loaded();
    Launch.Pick(21);
    Loaded();
    // The level 21 map shows the halloween rating with the same score, and the second rating tab
    // shows it too.
    Assert.True(Menu.I.rating_halloween_block.activeSelf);
    Assert.Contains("Player 1", Menu.I.rating_halloween_name.text);
    Assert.Equal("3", Menu.I.rating_halloween_pumpkins.text);
    Player.Tap("map_back");
    Player.Tap("main_rating");
    Player.Tap("tab_1/rating_tab");
    Loaded();
    Assert.Equal("3", RatingController.I.rating_points.text);
  }

  [Fact]
  public void A_server_save_that_differs_is_offered_on_a_new_device() {
    // Local profile with a1c 7 and 700 coins; the first Loaded lets the server answer for it
    // before the device changes.
    Launch.Saved(("l0", 100), ("a1c", 7), ("co", 700));
    Loaded();
    NewDevice();
    Loaded();
    Player.Tap("gdpr_agree");
    Loaded();
    // After consent on the new device the saves window compares the server's 700 coins and 7 kills
    // with the local 0.
    Assert.Equal(Menu.I.w_saves, WindowGUI.current);
    Assert.Equal("700", Menu.I.server_coins.text);
    Assert.Equal("7", Menu.I.server_zombies_kill.text);
    Assert.Equal("0", Menu.I.local_coins.text);
    // Either choice asks for confirmation; cancelling returns to the saves window.
    Player.Tap("save_local");
    Assert.Equal(Menu.I.w_saves_confirm, WindowGUI.current);
    Player.Tap("saves_confirm_cancel");
    Assert.Equal(Menu.I.w_saves, WindowGUI.current);
    Player.Tap("save_server");
    Player.Tap("saves_confirm_ok");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    // Taking the server save loads its coins and kill count into the local profile.
    Assert.Equal(700, Menu.GetCoins());
    Assert.Equal(7, Launch.Read("a1c"));
  }

  [Fact]
  public void Ghost_race_against_the_recorded_replay() {
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 4));
    Launch.ToGarage(1);
    Go();
    // A first run held near 5 km/h, slow enough to record a replay longer than a minute.
    Cruise(5);
    Player.Tap("complete_to_garage");
    Loaded();
    Player.Tap("rate_me_later");
    Launch.Pick(1);
    Loaded();
    // The replay list's first line starts with position 1 and a time of one minute or more.
    Assert.StartsWith("1. Player 1  1:", Player.Find("replay_line_gui").GetComponentInChildren<TextMesh>(false).text);
    Player.Tap("replay_tab_friends");
    Assert.True(Menu.I.replay_facebook_login.activeSelf);
    Player.Tap("replay_facebook_login");
    Loaded();
    // The login button stays visible after the login attempt on the friends tab.
    Assert.True(Menu.I.replay_facebook_login.activeSelf);
    Player.Tap("replay_tab_all");
    Loaded();
    Player.Tap("replay_line_gui");
    Loaded();
    Player.Tap("map_go_with_ghost");
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
    Player.Tap("butt_go");
    Player.Wait(2);
    Player.Hold("butt_accel", 0.3f);
    Player.Wait(1);
    // The spline object has moved past z 1 after 1.3 s, so the ghost is running.
    Assert.True(SplineController.I.transform.position.z > 1f);
    // A run held near 6 km/h beats the ghost, so the time delta starts negative.
    Cruise(6);
    Assert.StartsWith("(-", Menu.I.complete_delta_time_label.text);
    string back = Launch.Output(() => Player.Tap("complete_to_garage"));
    // Leaving a ghost race logs no exception, turns ghost play off and shows the map.
    Assert.DoesNotContain("Exception", back);
    Assert.False(CarController.is_play_with_ghost);
    Assert.Equal(Menu.I.w_map, WindowGUI.current);
  }

  [Fact]
  public void Screenshots_are_taken_saved_and_shared() {
    Launch.Saved(("l0", 100), ("c0", 1), ("c0fuel", 4));
    string dir = Application.persistentDataPath;
    // Screenshots made earlier are listed first, so only the new files are checked and deleted.
    var before = Directory.GetFiles(dir, "ZombieDerby2_*.png");
    Launch.ToGarage(1);
    Player.Tap("take_photo");
    Assert.Equal(Menu.I.w_take_photo, WindowGUI.current);
    Player.Tap("take_photo_action");
    Player.Wait(0.5f);
    string log = Launch.Output(() => {
      foreach (var share in new[] { "disk", "vk", "facebook", "twitter" }) {
        // Each share target is tapped; one opens a share URL and the Twitter one fails to log in.
        Assert.True(Player.Tap("screenshot_to_" + share));
      }
    });
    Assert.Contains("OpenURL https://vk.com/share.php", log);
    Assert.Contains("Twitter login failed", log);
    Player.Tap("photo_back");
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
    Race();
    // The results preview hides the main block while the screenshot block shows, and photo back
    // reverses it.
    Player.Tap("complete_screenshot_preview");
    Assert.True(Menu.I.complete_screenshot_block.activeSelf);
    Assert.False(Menu.I.complete_main_block.activeSelf);
    Assert.True(Player.Tap("screenshot_to_disk"));
    Player.Tap("complete_photo_back");
    Assert.True(Menu.I.complete_main_block.activeSelf);
    var made = Directory.GetFiles(dir, "ZombieDerby2_*.png").Except(before).ToArray();
    Assert.NotEmpty(made);
    foreach (var file in made) {
      File.Delete(file);
    }
  }

  [Fact]
  public void Social_sign_ins_and_links() {
    Launch.Saved(("l0", 100));
    string sign_in = Launch.Output(() => {
      // Every sign-in button is tapped in turn; both the Facebook and the Twitter logins fail and
      // log it.
      foreach (var tap in new[] { "login_facebook", "facebook_friends", "facebook_exit", "twitter_init", "twitter_login", "twitter_logout" }) {
        Player.Tap(tap);
      }
    });
    Assert.Contains("Facebook login failed", sign_in);
    Assert.Contains("Twitter login failed", sign_in);
    string log = Launch.Output(() => {
      foreach (var link in new[] { "main_vk", "main_facebook", "main_twitter", "main_zd1", "main_credits", "go_to_google_play", "go_to_appstore" }) {
        Player.Tap(link);
      }
    });
    // Every link tapped must log an OpenURL with its address; the two store buttons are covered by
    // entries in this list.
    foreach (var url in new[] { "https://vk.com/zombie_derby", "https://www.facebook.com/ZombieDerby", "https://twitter.com/ZombieDerby",
      "market://details?id=com.talrinix.game.zombiederby", "https://play.google.com/store/apps/details?id=com.talrinix.game.zombiederby2",
      "https://itunes.apple.com/app/id1119164555" }) {
      Assert.Contains("OpenURL " + url, log);
    }
  }

  [Fact]
  public void Notifications_asked_on_first_launch_scheduled_and_cleared() {
    LocalNotifications.Reset();
    Launch.Installed(SN_PLATFORM.GOOGLE_PLAY, () => {
      Main.SET_SecurePlayersPrefs("gdpr", 1);
      // is_notifications at -1 makes the first launch ask for notification permission.
      Main.SET_SecurePlayersPrefs("is_notifications", -1);
    });
    Assert.Equal(Menu.I.w_notifications, WindowGUI.current);
    Player.Tap("notif_cancel");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    Player.Tap("main_play");
    // Declining schedules nothing.
    Assert.Empty(LocalNotifications.List());
    Launch.Installed(SN_PLATFORM.GOOGLE_PLAY, () => {
      Main.SET_SecurePlayersPrefs("gdpr", 1);
      Main.SET_SecurePlayersPrefs("is_notifications", -1);
    });
    Player.Tap("notif_ok");
    Assert.Equal(1, Launch.Read("is_notifications"));
    Player.Tap("main_play");
    // Accepting saves 1 and schedules a single notification tagged 3days.
    Assert.Equal("3days", LocalNotifications.List().Single().tag);
    Player.Tap("map_back");
    Player.Tap("main_settings");
    // Switching the toggle off in settings clears the scheduled notification and saves 0.
    Player.Tap("notification_toggle");
    Assert.Empty(LocalNotifications.List());
    Assert.Equal(0, Launch.Read("is_notifications"));
  }

  [Fact]
  public void Cheats_window_after_fps_logs_and_donate_taps() {
    LocalNotifications.Reset();
    Launch.Installed(SN_PLATFORM.GOOGLE_PLAY, () => {
      foreach (var key in new[] { "gdpr", "c0", "promoPack2" }) {
        Main.SET_SecurePlayersPrefs(key, 1);
      }
      Main.SET_SecurePlayersPrefs("l0", 100);
      Main.SET_SecurePlayersPrefs("co", 100);
      // A rewarded cooldown an hour ahead, for reset_rewarded to remove.
      PlayerPrefs.SetString("reward_time", DateTime.Now.AddHours(1).ToString());
    });
    Player.Tap("main_settings");
    Player.Tap("fps_toggle");
    Player.Tap("settings_close");
    Player.Tap("main_credits");
    Player.Tap("about_main_logo");
    Player.Tap("about_back");
    Launch.ToGarage(1);
    Player.Tap("car_next");
    // Eight taps on donate, after the fps, credits and logo taps, open the cheats window instead
    // of the donate window.
    for (int i = 0; i < 8; i++) {
      Player.Tap("donate_button");
    }
    Assert.Equal(Menu.I.w_cheats, WindowGUI.current);
    Player.Tap("cheat_all_lvl");
    // Unlocking all levels writes 999 to each level key; l8 is checked.
    Assert.Equal(999, Launch.Read("l8"));
    Player.Tap("cheat_unlock_car");
    Assert.Equal(1, Launch.Read("c1"));
    Player.Tap("cheat_remove_car");
    Assert.Equal(-1, Launch.Read("c1"));
    Player.Tap("cheat_1000_coins");
    // Adding 1000 to the saved 100 gives 1100.
    Assert.Equal(1100, Menu.GetCoins());
    Player.Tap("cheat_0_coins");
    Assert.Equal(0, Menu.GetCoins());
    Player.Tap("cheat_decrease_fuel");
    Assert.Equal(0, Fuel.GetGlobalFuel());
    Player.Tap("cheat_increase_fuel");
    // Raising the fuel goes to 10 global fuel, after it was lowered to 0.
    Assert.Equal(10, Fuel.GetGlobalFuel());
    Player.Tap("cheat_delete_in_app_purchase");
    Assert.Equal(-1, Launch.Read("promoPack2"));
    Player.Tap("cheat_disable_adv");
    Assert.False(Menu.is_adv_show_interstitial);
    string log = Launch.Output(() => {
      foreach (var cheat in new[] { "chartboost", "unity_ads", "rewarded_unity_ads", "rewarded_chartboost", "rewarded", "reset_rewarded",
        "unity_iap_promo_1", "unity_iap_promo_2", "unity_iap_promo_3", "unity_iap_promo_4", "test_notification" }) {
        // Every cheat button listed exists and logs its ad, promo or notification line.
        Assert.True(Player.Tap("cheat_" + cheat));
      }
    });
    foreach (var shown in new[] { "Chartboost: interstitial", "Unity Ads: video", "Unity Ads: rewardedVideo", "Chartboost: rewarded video",
      "OnRewardedVideoFinish: None", "Unity Ads: promoPack1", "Unity Ads: promoPack4" }) {
      Assert.Contains(shown, log);
    }
    // reset_rewarded removes the cooldown key, the third promo cheat saves promoPack3 as 1, and
    // the test notification fires within a minute.
    Assert.False(PlayerPrefs.HasKey("reward_time"));
    Assert.Equal(1, Launch.Read("promoPack3"));
    Assert.Contains(LocalNotifications.List(), n => n.fire_date < DateTime.Now.AddMinutes(1));
    Player.Tap("cheat_delete_all_prefs");
    // Deleting all prefs leaves l0 unset at -1.
    Assert.Equal(-1, Launch.Read("l0"));
    Player.Tap("cheat_rate_me");
    Assert.Equal(Menu.I.w_rate_me, WindowGUI.current);
    Player.Tap("rate_me_later");
    Player.Tap("cheat_cancel");
    Assert.NotEqual(Menu.I.w_cheats, WindowGUI.current);
  }

  [Fact]
  public void Gdpr_then_the_ifree_bonus_and_the_full_game_unlock() {
    // Installed on the IFREE platform with the first three levels scored.
    Launch.Installed(SN_PLATFORM.IFREE, () => {
      for (int i = 0; i <= 2; i++) {
        Main.SET_SecurePlayersPrefs("l" + i, 100);
      }
    });
    Assert.Equal(Menu.I.w_gdpr, WindowGUI.current);
    Assert.Contains("OpenURL https://www.studio-site.example/privacy/", Launch.Output(() => Player.Tap("gdpr_terms")));
    Player.Tap("gdpr_agree");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    Assert.Equal(1, Launch.Read("gdpr"));
    // Relaunching on IFREE after consent grants the 1000-coin bonus window.
    Launch.Start(SN_PLATFORM.IFREE, true);
    Assert.Equal(Menu.I.w_bonus_1000, WindowGUI.current);
    Assert.Equal(1000, Menu.GetCoins());
    Player.Tap("bonus_1000_close");
    Player.Tap("main_play");
    Launch.Pick(3);
    Player.Tap("map_go");
    // Level 3 asks to unlock the full game in a child window over the map; cancelling clears the
    // child window.
    Assert.Equal(Menu.I.w_unlock_full_game, WindowGUI.current_child);
    Player.Tap("unlock_cancel");
    Assert.Equal(Menu.I.w_map, WindowGUI.current);
    Assert.Null(WindowGUI.current_child);
    Player.Tap("map_go");
    Player.Tap("unlock_ok");
    // Unlocking sets the flag, and the next go reaches the garage.
    Assert.True(Menu.is_unlock_full_game);
    Player.Tap("map_go");
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
  }
}
