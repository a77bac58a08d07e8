// Stand-in of the Unity engine: Social, a game-services player that is never signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
  public interface IUserProfile {
    string userName { get; }
    string id { get; }
  }

  public interface ILocalUser : IUserProfile {
    void Authenticate(Action<bool> callback);
    bool authenticated { get; }
  }

  internal sealed class SignedOutUser : ILocalUser {
    public string userName { get { return string.Empty; } }
    public string id { get { return "0"; } }
    public bool authenticated { get { return false; } }
    /// <summary>
    /// This always calls back with false and stays signed out, where Unity's platform attempts a
    /// sign-in.
    /// </summary>
    public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
  }
}

namespace UnityEngine {
  public static class Social {
    static readonly ILocalUser user = new SignedOutUser();

    public static ILocalUser localUser { get { return user; } }

    public static void ShowAchievementsUI() { Console.WriteLine("[Social] ShowAchievementsUI (not signed in)"); }
    public static void ShowLeaderboardUI() { Console.WriteLine("[Social] ShowLeaderboardUI (not signed in)"); }
    public static void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
    public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
  }
}
