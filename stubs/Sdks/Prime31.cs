// Stand-in of Prime31's Facebook and Twitter plugins: no account on the device, so never logged in and every log-in fails.
using System;
using System.Collections.Generic;

namespace Prime31 {

  public class P31Error {
    public string message;
  }

  public class FacebookFriend {
    public string id;
  }

  public class FacebookFriendsResult {
    public List<FacebookFriend> data = new List<FacebookFriend>();
  }

  public class FacebookMeResult {
    public string id;
  }

  public static class FacebookManager {
    /// <summary>
    /// Never raised here; the plugin raises it once a Facebook session opens.
    /// </summary>
    public static event Action sessionOpenedEvent;
    public static event Action<P31Error> loginFailedEvent;

    internal static void LoginFailed(string message) {
      if (loginFailedEvent != null) loginFailedEvent(new P31Error { message = message });
    }
  }

  public static class FacebookCombo {
    public static void init() {
    }

    public static bool isSessionValid() {
      return false;
    }

    public static void loginWithReadPermissions(string[] permissions) {
      // Fails inside the call, whereas the plugin opens a dialog and reports later through these
      // events.
      FacebookManager.LoginFailed("no Facebook account on this device");
    }

    public static void loginWithPublishPermissions(string[] permissions) {
      FacebookManager.LoginFailed("no Facebook account on this device");
    }

    public static void logout() {
    }
  }

  public class Facebook {
    private const string no_session_error = "An active access token must be used to query information about the current user.";

    private static Facebook _instance;
    public static Facebook instance {
      get {
        if (_instance == null) {
          _instance = new Facebook();
        }
        return _instance;
      }
    }

    public void getMe(Action<string, FacebookMeResult> completionHandler) {
      // Answers at once with an error; the plugin calls back after its Graph request completes.
      completionHandler(no_session_error, null);
    }

    public void getFriends(Action<string, FacebookFriendsResult> completionHandler) {
      completionHandler(no_session_error, null);
    }

    public void postImage(byte[] image, string message, Action<string, object> completionHandler) {
      completionHandler(no_session_error, null);
    }
  }

  public static class TwitterManager {
    public static event Action<string> loginSucceededEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<object> requestDidFinishEvent;
    public static event Action<string> requestDidFailEvent;

    internal static void LoginFailed(string error) {
      if (loginFailedEvent != null) loginFailedEvent(error);
    }

    internal static void RequestDidFail(string error) {
      if (requestDidFailEvent != null) requestDidFailEvent(error);
    }
  }

  public static class TwitterCombo {
    public static void init(string consumerKey, string consumerSecret) {
    }

    public static bool isLoggedIn() {
      return false;
    }

    public static void showLoginDialog() {
      TwitterManager.LoginFailed("no Twitter account on this device");
    }

    public static void logout() {
    }

    public static void postStatusUpdate(string status, string pathToImage) {
      TwitterManager.RequestDidFail("not logged in");
    }
  }
}
