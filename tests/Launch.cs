using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new launch of the game through the example's boot, with its own folder for the saves and the server's data (and a new
// server unless the prefs are kept).
public static class Launch {
  /// <summary>
  /// The prefs file of the current launch. Start with keep_prefs reuses it, and null always gets a
  /// new one.
  /// </summary>
  public static string prefs;

  public static string NewPrefs() {
    // Each call makes a new temp folder, so no launch sees another test's saves.
    return Path.Combine(Directory.CreateTempSubdirectory("game_test_").FullName, "player.prefs");
  }

  // A saved value, -1 when there is none.
  public static int Read(string key) {
    return Main.GET_SecurePlayersPrefs(key, -1);
  }

  // What the game and the device's services print while the player does this.
  public static string Output(Action act) {
    // Console output is put back in finally, so a failing act cannot leave later tests writing
    // into this writer.
    var old = Console.Out;
    var w = new StringWriter();
    Console.SetOut(w);
    try {
      act();
    } finally {
      Console.SetOut(old);
    }
    return w.ToString();
  }

  // The player picks a level on the map and waits for its panel to slide in.
  public static void Pick(int level) {
    Assert.True(Player.Tap("level_" + level + "/lvl_1"));
    Player.Wait(0.5f);
  }

  // From the main menu through the map to the garage, for a level on the map.
  public static void ToGarage(int level) {
    Player.Tap("main_play");
    Pick(level);
    Player.Tap("map_go");
    Assert.Equal(Menu.I.w_garage, WindowGUI.current);
  }

  public static void Start(SN_PLATFORM platform = SN_PLATFORM.GOOGLE_PLAY, bool keep_prefs = false) {
    // A new prefs file goes with a stopped server, so the server's data matches the fresh profile.
    // Keeping the prefs keeps the running server.
    if (!keep_prefs || prefs == null) {
      prefs = NewPrefs();
      PhpServer.Stop();
    }
    Boot.Start(platform, prefs);
  }

  // Past the first-launch windows, to the main menu, signed in on the game server.
  public static void ToMainMenu(SN_PLATFORM platform = SN_PLATFORM.GOOGLE_PLAY) {
    Start(platform);
    Player.Tap("gdpr_agree");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    ServerAnswered();
  }

  // The player waits, in real time, until the game server has answered.
  public static void ServerAnswered() {
    // The server answers in real time, not game time, so frames alone would not wait for it. 33 ms
    // is about 30 frames a second.
    while (BridgePHP.is_loading) {
      System.Threading.Thread.Sleep(33);
      Player.Frame();
    }
  }

  // A launch of a profile this device saved, on a new game server.
  public static void Installed(SN_PLATFORM sn, Action save) {
    prefs = NewPrefs();
    // The values go straight into a fresh prefs file before the boot. The server is stopped here
    // because Start with kept prefs does not stop it.
    PlayerPrefs.UseFile(prefs);
    save();
    PlayerPrefs.Save();
    PhpServer.Stop();
    Start(sn, true);
  }

  // A launch of a profile that already saved these values (GDPR agreed), e.g. ("l0", 100): the tutorial done; ("co", 5000): coins.
  public static void Saved(params (string key, int value)[] saved) {
    Installed(SN_PLATFORM.GOOGLE_PLAY, () => {
      // gdpr 1 skips the consent window, so the launch lands on the main menu.
      Main.SET_SecurePlayersPrefs("gdpr", 1);
      foreach (var (key, value) in saved) {
        Main.SET_SecurePlayersPrefs(key, value);
      }
    });
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
    ServerAnswered();
  }
}
