/*
 * Wraps the Prime31 Twitter plugin: it initializes the plugin with the configured keys and listens
 * to its login and request events while the object lives. PostImage posts at once when logged in.
 * Otherwise it stores the image and message and opens the login dialog, and a successful login
 * then posts the stored image. Either login outcome also refreshes the Twitter toggle when the
 * settings window is current.
 */
using UnityEngine;
using Prime31;

//Twitter log-in and the posting of screenshots
public class TwitterController : MonoBehaviour {
  public string consumer_key = string.Empty;
  public string consumer_secret = string.Empty;

  /// <summary>
  /// null means no post is waiting for login. A failed login clears it, which drops the waiting
  /// post.
  /// </summary>
  private string image_path_to_post = null;
  private string image_message = string.Empty;

  void Awake() {
    TwitterCombo.init(consumer_key, consumer_secret);
    TwitterManager.loginSucceededEvent += LoginSucceeded;
    TwitterManager.loginFailedEvent += LoginFailed;
    TwitterManager.requestDidFinishEvent += RequestDidFinish;
    TwitterManager.requestDidFailEvent += RequestDidFail;
  }

  void OnDestroy() {
    TwitterManager.loginSucceededEvent -= LoginSucceeded;
    TwitterManager.loginFailedEvent -= LoginFailed;
    TwitterManager.requestDidFinishEvent -= RequestDidFinish;
    TwitterManager.requestDidFailEvent -= RequestDidFail;
  }

  public void Login() {
    TwitterCombo.showLoginDialog();
  }

  public void Logout() {
    TwitterCombo.logout();
    Main.DebugLog("Twitter: logout");
  }

  public void PostImage(string image_path, string message) {
    if (!TwitterCombo.isLoggedIn()) {
      image_path_to_post = image_path;
      image_message = message;
      Login();
      return;
    }
    TwitterCombo.postStatusUpdate(message, image_path);
  }

  private void LoginSucceeded(string username) {
    Main.DebugLog("Twitter: logged in as " + username);
    if (image_path_to_post != null) {
      string path = image_path_to_post;
      // Cleared before calling PostImage so the stored post is sent only once.
      image_path_to_post = null;
      PostImage(path, image_message);
    }
    if (WindowGUI.current == Menu.I.w_settings) {
      Menu.I.TwitterToggle();
    }
  }

  private void LoginFailed(string error) {
    Main.DebugLogError("Twitter login failed: " + error);
    image_path_to_post = null;
    if (WindowGUI.current == Menu.I.w_settings) {
      Menu.I.TwitterToggle();
    }
  }

  private void RequestDidFinish(object result) {
    Main.DebugLog("Twitter: request done");
  }

  private void RequestDidFail(string error) {
    Main.DebugLogError("Twitter request failed: " + error);
  }
}
