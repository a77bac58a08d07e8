using UnityEngine;
using Xunit;

public class MenuJobs {
  [Fact]
  public void Start_shows_gdpr_then_main_menu() {
    Launch.Start();
    Assert.Equal(Menu.I.w_gdpr, WindowGUI.current);
    Player.Tap("gdpr_agree");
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
}
