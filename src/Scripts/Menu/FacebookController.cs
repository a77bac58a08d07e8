/*
 * Wraps the Facebook plugin: log-in with read or publish permissions, the friends list and image
 * posting. An action asked for without a valid session is remembered and log-in is started;
 * SessionOpened, hooked in Awake, then fetches the user id and runs the pending friends request or
 * post, while LoginFailed drops them. The static user_id and friends_ids hold the results for
 * other code.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

//Facebook log-in: the friends for the ghost races and the posting of screenshots
public class FacebookController : MonoBehaviour {
  public static string user_id = string.Empty;
  public static List<string> friends_ids = new List<string>();
  /// <summary>
  /// True while a friends request is in flight.
  /// </summary>
  public static bool is_friends_loading = false;

  private static string[] read_permissions = new string[] { "public_profile", "user_friends" };
  private static string[] publish_permissions = new string[] { "publish_actions" };
  private bool is_get_friends_after_login = false;
  private byte[] image_to_post = null;
  private string image_message = string.Empty;

  void Awake() {
    FacebookCombo.init();
    FacebookManager.sessionOpenedEvent += SessionOpened;
    FacebookManager.loginFailedEvent += LoginFailed;
  }

  /// <summary>
  /// Unhooks the static events so they stop calling a destroyed object.
  /// </summary>
  void OnDestroy() {
    FacebookManager.sessionOpenedEvent -= SessionOpened;
    FacebookManager.loginFailedEvent -= LoginFailed;
  }

  public void LoginForRead() {
    FacebookCombo.loginWithReadPermissions(read_permissions);
  }

  public void Login() {
    FacebookCombo.loginWithPublishPermissions(publish_permissions);
  }

  public void Logout() {
    FacebookCombo.logout();
    user_id = string.Empty;
    friends_ids.Clear();
    Main.DebugLog("Facebook: logout");
  }

  public void GetFriends() {
    // Without a session, logs in for reading first; SessionOpened then calls this method again.
    if (!FacebookCombo.isSessionValid()) {
      is_get_friends_after_login = true;
      LoginForRead();
      return;
    }

    is_friends_loading = true;
    Facebook.instance.getFriends((error, result) => {
      // Cleared even on error, so a failed request leaves an empty list.
      friends_ids.Clear();
      if (error != null) {
        Main.DebugLogError("Facebook getFriends: " + error);
      } else {
        foreach (FacebookFriend friend in result.data) {
          friends_ids.Add(friend.id);
        }
        Main.DebugLog("Facebook friends: " + friends_ids.Count);
      }
      is_friends_loading = false;

      //friends came after the log-in from the replays panel
      if (ReplayController.I != null && !ReplayController.is_friends_coroutine_working && Menu.replay_is_friends && WindowGUI.current == Menu.I.w_map) {
        ReplayController.I.ChangeReplayTab(true);
      }
    });
  }

  public void PostImage(byte[] image, string message) {
    if (!FacebookCombo.isSessionValid()) {
      // Only the last image waits; a second call before log-in replaces it.
      image_to_post = image;
      image_message = message;
      Login();
      return;
    }

    Facebook.instance.postImage(image, message, (error, result) => {
      if (error != null) {
        Main.DebugLogError("Facebook postImage: " + error);
      } else {
        Main.DebugLog("Facebook postImage: done");
      }
    });
  }

  private void SessionOpened() {
    Main.DebugLog("Facebook: session opened");
    Facebook.instance.getMe((error, me) => {
      if (error == null) {
        user_id = me.id;
      }
    });

    if (is_get_friends_after_login) {
      is_get_friends_after_login = false;
      GetFriends();
    }
    if (image_to_post != null) {
      // Cleared first so a later SessionOpened won't post the same image again.
      byte[] image = image_to_post;
      image_to_post = null;
      PostImage(image, image_message);
    }
    // Refreshes the settings toggle when that window is open.
    if (WindowGUI.current == Menu.I.w_settings) {
      Menu.I.FacebookToggle();
    }
  }

  private void LoginFailed(P31Error error) {
    Main.DebugLogError("Facebook login failed: " + error.message);
    // Pending actions are dropped so a later successful log-in doesn't run them.
    is_get_friends_after_login = false;
    image_to_post = null;
    if (WindowGUI.current == Menu.I.w_settings) {
      Menu.I.FacebookToggle();
    }
  }
}
