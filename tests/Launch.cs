using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new launch of the game through the example's boot, with its own save file.
public static class Launch {
  public static string prefs;

  public static void Start(SN_PLATFORM platform = SN_PLATFORM.GOOGLE_PLAY, bool keep_prefs = false) {
    if (!keep_prefs || prefs == null) {
      prefs = Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N") + ".prefs");
    }
    Boot.Start(platform, prefs);
  }

  // Past the first-launch windows, to the main menu.
  public static void ToMainMenu(SN_PLATFORM platform = SN_PLATFORM.GOOGLE_PLAY) {
    Start(platform);
    Player.Tap("gdpr_agree");
    Assert.Equal(Menu.I.w_main_menu, WindowGUI.current);
  }
}
