// Stand-in of Prime31's Facebook and Twitter plugins: the device's sign-in accepts a stand-in account (no friends yet); posts go through.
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
    public static event Action sessionOpenedEvent;
    public static event Action<P31Error> loginFailedEvent;

    internal static void SessionOpened() {
      if (sessionOpenedEvent != null) sessionOpenedEvent();
    }
  }

  public static class FacebookCombo {
    public static void init() {
    }

    internal static bool is_session;

    public static bool isSessionValid() {
      return is_session;
    }

    public static void loginWithReadPermissions(string[] permissions) {
      is_session = true;
      Console.WriteLine("[Facebook] signed in: " + string.Join(", ", permissions));
      FacebookManager.SessionOpened();
    }

    public static void loginWithPublishPermissions(string[] permissions) {
      loginWithReadPermissions(permissions);
    }

    public static void logout() {
      is_session = false;
      Console.WriteLine("[Facebook] signed out");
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

    public const string user_id = "100000000000001";

    public void getMe(Action<string, FacebookMeResult> completionHandler) {
      if (!FacebookCombo.is_session) completionHandler(no_session_error, null);
      else completionHandler(null, new FacebookMeResult { id = user_id });
    }

    public void getFriends(Action<string, FacebookFriendsResult> completionHandler) {
      if (!FacebookCombo.is_session) completionHandler(no_session_error, null);
      else completionHandler(null, new FacebookFriendsResult());
    }

    public void postImage(byte[] image, string message, Action<string, object> completionHandler) {
      if (!FacebookCombo.is_session) {
        completionHandler(no_session_error, null);
        return;
      }
      Console.WriteLine("[Facebook] posted an image of " + image.Length + " bytes: " + message);
      completionHandler(null, "posted");
    }
  }

  public static class TwitterManager {
    public static event Action<string> loginSucceededEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<object> requestDidFinishEvent;
    public static event Action<string> requestDidFailEvent;

    internal static void LoginSucceeded(string username) {
      if (loginSucceededEvent != null) loginSucceededEvent(username);
    }

    internal static void RequestDidFinish(object result) {
      if (requestDidFinishEvent != null) requestDidFinishEvent(result);
    }
  }

  public static class TwitterCombo {
    public static void init(string consumerKey, string consumerSecret) {
    }

    private static bool is_logged_in;

    public static bool isLoggedIn() {
      return is_logged_in;
    }

    public static void showLoginDialog() {
      is_logged_in = true;
      Console.WriteLine("[Twitter] signed in");
      TwitterManager.LoginSucceeded("standin_player");
    }

    public static void logout() {
      is_logged_in = false;
      Console.WriteLine("[Twitter] signed out");
    }

    public static void postStatusUpdate(string status, string pathToImage) {
      Console.WriteLine("[Twitter] posted: " + status + " " + pathToImage);
      TwitterManager.RequestDidFinish(status);
    }
  }
}
