// Stand-in of the Chartboost SDK in test mode: ads cached as soon as it is created, a shown ad plays through its events at once.
using System;
using UnityEngine;

namespace ChartboostSDK {

  public sealed class CBLocation {
    public static readonly CBLocation Default = new CBLocation("Default");

    private readonly string name;

    private CBLocation(string name) {
      this.name = name;
    }

    public override string ToString() {
      return name;
    }
  }

  public enum CBImpressionError {
    SessionNotStarted
  }

  public class Chartboost : MonoBehaviour {
    public static event Action<bool> didInitialize;

    public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
    public static event Action<CBLocation> didDismissInterstitial;
    public static event Action<CBLocation> didCloseInterstitial;
    public static event Action<CBLocation> didClickInterstitial;
    public static event Action<CBLocation> didCacheInterstitial;
    public static event Action<CBLocation> didDisplayInterstitial;

    public static event Action<CBLocation> willDisplayVideo;

    public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
    public static event Action<CBLocation> didDismissRewardedVideo;
    public static event Action<CBLocation> didCloseRewardedVideo;
    public static event Action<CBLocation> didClickRewardedVideo;
    public static event Action<CBLocation> didCacheRewardedVideo;
    public static event Action<CBLocation, int> didCompleteRewardedVideo;
    public static event Action<CBLocation> didDisplayRewardedVideo;

    private static Chartboost instance;
    private static bool auto_cache = true;
    private static bool impression_visible;
    private bool has_interstitial;
    private bool has_rewarded_video;

    public static Chartboost Create() {
      if (instance == null) {
        GameObject go = new GameObject("Chartboost");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<Chartboost>();
        // didInitialize fires synchronously inside Create here, whereas the real SDK reports
        // initialization later rather than during the call.
        if (didInitialize != null) didInitialize(true);
        instance.CacheInterstitial(CBLocation.Default);
        instance.CacheRewardedVideo(CBLocation.Default);
      }
      return instance;
    }

    public static bool isInitialized() {
      return instance != null;
    }

    public static void setAutoCacheAds(bool autoCacheAds) {
      auto_cache = autoCacheAds;
    }

    public static bool isImpressionVisible() {
      return impression_visible;
    }

    /// <summary>
    /// The location argument is ignored, so one flag covers every location; the real SDK tracks
    /// cached ads for each location separately.
    /// </summary>
    public static bool hasInterstitial(CBLocation location) {
      return isInitialized() && instance.has_interstitial;
    }

    public static bool hasRewardedVideo(CBLocation location) {
      return isInitialized() && instance.has_rewarded_video;
    }

    public static void cacheInterstitial(CBLocation location) {
      if (!isInitialized()) {
        if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.SessionNotStarted);
        return;
      }
      instance.CacheInterstitial(location);
    }

    public static void cacheRewardedVideo(CBLocation location) {
      if (!isInitialized()) {
        if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.SessionNotStarted);
        return;
      }
      instance.CacheRewardedVideo(location);
    }

    public static void showInterstitial(CBLocation location) {
      if (!isInitialized()) {
        if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.SessionNotStarted);
        return;
      }
      if (!instance.has_interstitial) {
        instance.CacheInterstitial(location);
      }
      Debug.Log("Chartboost: interstitial at " + location);
      instance.has_interstitial = false;
      impression_visible = true;
      if (didDisplayInterstitial != null) didDisplayInterstitial(location);
      impression_visible = false;
      if (didDismissInterstitial != null) didDismissInterstitial(location);
      if (didCloseInterstitial != null) didCloseInterstitial(location);
      if (auto_cache && isInitialized() && !instance.has_interstitial) {
        instance.CacheInterstitial(location);
      }
    }

    public static void showRewardedVideo(CBLocation location) {
      if (!isInitialized()) {
        if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.SessionNotStarted);
        return;
      }
      if (!instance.has_rewarded_video) {
        instance.CacheRewardedVideo(location);
      }
      Debug.Log("Chartboost: rewarded video at " + location);
      instance.has_rewarded_video = false;
      impression_visible = true;
      if (willDisplayVideo != null) willDisplayVideo(location);
      if (didDisplayRewardedVideo != null) didDisplayRewardedVideo(location);
      // The reward passed here is always 1; the real SDK passes the reward amount set up for the
      // location.
      if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
      impression_visible = false;
      if (didDismissRewardedVideo != null) didDismissRewardedVideo(location);
      if (didCloseRewardedVideo != null) didCloseRewardedVideo(location);
      if (auto_cache && isInitialized() && !instance.has_rewarded_video) {
        instance.CacheRewardedVideo(location);
      }
    }

    private void CacheInterstitial(CBLocation location) {
      has_interstitial = true;
      if (didCacheInterstitial != null) didCacheInterstitial(location);
    }

    private void CacheRewardedVideo(CBLocation location) {
      has_rewarded_video = true;
      if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
    }
  }
}
