using UnityEngine;

public class HelpItem : MonoBehaviour {
  public HelpPage page;            //its index in Menu.help_items
  public GameObject go;            //the page in the help window
  public GameObject arrow_go;      //the arrow pointing at the control during the race
  public bool is_repeatability;    //shown in every race, not only until it is learnt
  [HideInInspector] public bool is_completed;

  public void GetCompleted() {
    is_completed = Main.GET_SecurePlayersPrefs("h" + (int)page, 0) == 1;
  }

  public void SetCompleted() {
    is_completed = true;
    Main.SET_SecurePlayersPrefs("h" + (int)page, 1);
  }
}
