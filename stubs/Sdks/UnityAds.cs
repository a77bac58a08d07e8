// Stand-in of the Unity Ads SDK in test mode: once initialized every placement is ready, and a shown ad finishes at once.
using System;

namespace UnityEngine.Advertisements {

  public enum ShowResult {
    Failed,
    Skipped,
    Finished
  }

  public class ShowOptions {
    public Action<ShowResult> resultCallback { get; set; }
  }

  public static class Advertisement {
    public static bool isSupported { get { return true; } }
    public static bool isInitialized { get; private set; }
    public static string version { get { return "2.0.8"; } }

    public static void Initialize(string gameId, bool testMode) {
      isInitialized = true;
    }

    public static bool IsReady(string placementId) {
      return isInitialized;
    }

    public static void Show(string placementId) {
      Show(placementId, null);
    }

    public static void Show(string placementId, ShowOptions showOptions) {
      ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
      Debug.Log("Unity Ads: " + placementId + " " + result);
      if (showOptions != null && showOptions.resultCallback != null) {
        showOptions.resultCallback(result);
      }
    }
  }
}
