/*
 * Keeps one current window and at most one child window over it, switching them by activating and
 * deactivating their GameObjects. Showing a child saves last_window so that closing the child
 * restores it. Showing a normal window closes any open child first.
 */
using UnityEngine;

public class WindowGUI : MonoBehaviour {
  public static WindowGUI current;
  public static WindowGUI current_child;
  public static WindowGUI last_window;
  private static WindowGUI last_window_under_child;

  public WindowGUI back_window;

  public void Show(bool is_child) {
    if (is_child) {
      if (current_child != this) {
        if (current_child != null) {
          current_child.gameObject.SetActive(false);
        } else {
          // Only the first child saves this; swapping one child for another keeps the saved value.
          last_window_under_child = last_window;
          last_window = current;
        }
        current_child = this;
      }
      gameObject.SetActive(true);
      return;
    }

    CloseChild();

    if (current != this) {
      if (current != null) {
        current.gameObject.SetActive(false);
        last_window = current;
      }
      current = this;
    }
    gameObject.SetActive(true);
  }

  public void Hide() {
    if (current_child == this) {
      CloseChild();
    }
    if (current == this) {
      current = null;
    }
    gameObject.SetActive(false);
  }

  private static void CloseChild() {
    if (current_child == null) {
      return;
    }
    current_child.gameObject.SetActive(false);
    current_child = null;
    last_window = last_window_under_child;
    last_window_under_child = null;
    Menu.I.GarageBlockBG(false);
  }
}
