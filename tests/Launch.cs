using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new launch of the game through the example's boot, with its own save file (and a new game server unless the prefs are kept).
public static class Launch {
  public static string prefs;

  public static void Start(SN_PLATFORM platform = SN_PLATFORM.GOOGLE_PLAY, bool keep_prefs = false) {
    if (!keep_prefs || prefs == null) {
      prefs = Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N") + ".prefs");
      PhpServer.Stop();
    }
    Boot.Start(platform, prefs);
  }

  // Past the first-launch windows, to the main menu.
  public static void ToMainMenu(SN_PLATFORM platform = SN_PLATFORM.GOOGLE_PLAY) {
    Start(platform);
    Player.Tap("gdpr_agree");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
  }

  // A launch of a profile that already saved these values (GDPR agreed), e.g. ("l0", 100): the tutorial done; ("co", 5000): coins.
  public static void Saved(params (string key, int value)[] saved) {
    prefs = Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N") + ".prefs");
    PlayerPrefs.UseFile(prefs);
    Main.SET_SecurePlayersPrefs("gdpr", 1);
    foreach (var (key, value) in saved) {
      Main.SET_SecurePlayersPrefs(key, value);
    }
    PlayerPrefs.Save();
    PhpServer.Stop();
    Start(SN_PLATFORM.GOOGLE_PLAY, true);
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
  }
}
