// Stand-in of the Unity engine: Social, a game-services player that is never signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
  public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }

  public interface IUserProfile {
    string userName { get; }
    string id { get; }
    bool isFriend { get; }
    UserState state { get; }
  }

  public interface ILocalUser : IUserProfile {
    void Authenticate(Action<bool> callback);
    void Authenticate(Action<bool, string> callback);
    bool authenticated { get; }
    bool underage { get; }
    IUserProfile[] friends { get; }
    void LoadFriends(Action<bool> callback);
  }

  internal sealed class SignedOutUser : ILocalUser {
    public string userName { get { return string.Empty; } }
    public string id { get { return "0"; } }
    public bool isFriend { get { return false; } }
    public UserState state { get { return UserState.Offline; } }
    public bool authenticated { get { return false; } }
    public bool underage { get { return false; } }
    public IUserProfile[] friends { get { return new IUserProfile[0]; } }
    public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
    public void Authenticate(Action<bool, string> callback) { callback?.Invoke(false, "not signed in"); }
    public void LoadFriends(Action<bool> callback) { callback?.Invoke(false); }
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
