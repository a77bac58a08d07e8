/*
 * Runs the game's ads through three libraries: interstitials rotate between Unity Ads and
 * Chartboost on a timer, rewarded videos use whichever of the two is ready, and a Google Mobile
 * Ads banner sits at the bottom of the screen. Init must run once before ShowAdv or Update do
 * anything. Update then pre-caches Chartboost ads ahead of each interstitial and polls whether a
 * reward is available. Rewards from either network end in OnRewardedVideoFinish, which reads the
 * reward_type stored by ShowRewardedVideo. Chartboost callbacks are wired in OnEnable only for the
 * three SN_PLATFORM values checked there.
 */
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class MyAdvertising : MonoBehaviour {

  #region ADV PARTNER
  /// <summary>
  /// Minutes between interstitials; the code multiplies by 60 to get seconds.
  /// </summary>
  private float adv_interval = 6;
  public enum AdvPartner {
    UnityADS,
    Charstboost
  }
  private bool is_init; 
  /// <summary>
  /// Time.time after which ShowAdv may show the next interstitial.
  /// </summary>
  private float adv_next_show_time;
  AdvPartner adv_partner;
  /// <summary>
  /// Earliest time for the next pre-cache in Update; 0 means none has run yet.
  /// </summary>
  private float adv_next_time_check_CACHE;
  /// <summary>
  /// One-shot flag for the first rewarded-video cache, 20 seconds in.
  /// </summary>
  private bool is_loaded_rewarded_on_start;
  
  /// <summary>
  /// Set while an interstitial has muted audio, so only one of the dismiss or close callbacks
  /// restores the volume.
  /// </summary>
  private bool is_set_volume;
  
    
  public void Init() {
    if (is_init) return;
    
    // The first interstitial comes after half an interval: 60*6/2 = 180 seconds.
    adv_next_show_time = Time.time + 60 * adv_interval / 2;
    
    if(Menu.is_adv_show_interstitial) {
      AdMobInit();
    }
    
    // Integer Range excludes 2, so either partner is picked with equal odds; SwitchAdvPartner runs
    // before each show, so this only sets where the rotation starts.
    int value = UnityEngine.Random.Range(0, 2);
    adv_partner = (AdvPartner)value;
    
    if(Menu.is_adv_show_interstitial) {
      ChartboostInit();
    }
    Main.DebugLog("MyAdvertising Init(), Adv: " + adv_partner);
    
    is_init = true;
  }
  
  private void CacheAdv(bool cache_interstitial) {
    Main.DebugLog("Cache Adv: " + adv_next_time_check_CACHE);
    // Limits Update's pre-caching to once per 60 seconds; the log above shows the previous limit.
    adv_next_time_check_CACHE = Time.time + 60;
    if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON) {
      
      if(ChartboostSDK.Chartboost.isInitialized()) {
        
        // An interstitial is cached only when asked for and not already held; a rewarded video is
        // cached whenever one is missing.
        if(cache_interstitial && Menu.is_adv_show_interstitial && !ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default)) {
          ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        }
        
        if(!ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
          ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
        }
      } 
    }
  }
  
  private void UpdateTimer() {
    // After a show, the next one waits a full interval of 360 seconds.
    adv_next_show_time = Time.time + 60 * adv_interval;
  }
  
  public void ShowAdv() {
    // Nothing is shown before Init, before the timer runs out, without the menu, or when
    // Car.CurrentAvailable(0) is false.
    if (Menu.is_adv_show_interstitial && is_init && Menu.I != null && Time.time > adv_next_show_time
        && Car.CurrentAvailable(0)) {
      UpdateTimer();
      // Rotate first, then try the chosen partner and fall back to the other one.
      SwitchAdvPartner();
      
      Main.DebugLog("SHOW ADV!!!! " + adv_partner + "Next show: " + adv_next_show_time + " (" + (adv_next_show_time - Time.time) + ")");
      if(adv_partner == AdvPartner.UnityADS) {
        if (UnityEngine.Advertisements.Advertisement.isInitialized && UnityEngine.Advertisements.Advertisement.IsReady(unity_default_zone)) {
          UnityEngine.Advertisements.Advertisement.Show(unity_default_zone);
          Main.DebugLog("ADV: SHOW UnityADS!");
        } else if (ChartboostSDK.Chartboost.isInitialized() && ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default)) {
          
          ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
          Main.DebugLog("ADV: NO Fyber, BUT show Charstboost!!!");
        } else {
          Main.DebugLog("NO Two adv. Try to show after 60 seconds.");
          // When neither network is ready, retry in 60 seconds instead of after a full interval.
          adv_next_show_time = Time.time + 60;
        }
      } else if(adv_partner == AdvPartner.Charstboost) {
        if (ChartboostSDK.Chartboost.isInitialized() && ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default)) {
          ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
          Main.DebugLog("ADV: SHOW Charstboost!");
        } else if (UnityEngine.Advertisements.Advertisement.isInitialized && UnityEngine.Advertisements.Advertisement.IsReady(unity_default_zone)) {
          UnityEngine.Advertisements.Advertisement.Show(unity_default_zone);
          Main.DebugLog("ADV: NO Charstboost, BUT show UnityADS!!!");
        } else {
          Main.DebugLog("NO Two adv. Try to show after 60 seconds.");
          adv_next_show_time = Time.time + 60;
        }
      }
    }
  }
  
  #endregion
#region REWARDED ADV

  
  
  /// <summary>
  /// True if either network has a rewarded video ready; always true in the editor, where
  /// ShowRewardedVideo may then find nothing to show.
  /// </summary>
  public bool IsRewardAvailable() {
    return (UnityEngine.Advertisements.Advertisement.isInitialized && UnityEngine.Advertisements.Advertisement.IsReady(unity_reward_zone))
                || (ChartboostSDK.Chartboost.isInitialized() && ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default))
                || Application.isEditor;
  }
  
  void OnRewardedVideoLoaded() {
    // Refreshes the donate window's reward button, and the garage shop items when no child window
    // is open; Update calls this when availability turns true.
    Menu.I.DonateCoinsRewardCheckButton(Menu.I.w_donate == WindowGUI.current);
    if(Menu.I.w_garage == WindowGUI.current && WindowGUI.current_child == null) {
      Menu.I.RefreshShopItems();
    }
    Main.DebugLog("OnRewardedVideoLoaded");
  }
  
  #region Reward
  public static string unity_default_zone = "video";
  public static string unity_reward_zone = "rewardedVideo";
  
  public enum RewardType {
    None,
    Coins,
    Fuel,
    Revive,
    Upgrade,
    DonateCoins
  }
  private RewardType reward_type;
  
  public void ShowRewardedVideo(RewardType _reward_type) {
    if(!IsRewardAvailable()) {
      return;
    } 
    
    // Stored before showing, because the reward is granted later from a callback that reads this
    // field.
    reward_type = _reward_type;
    Main.AnalyticsRewarded(reward_type.ToString());

    var unityShowOptions = new UnityEngine.Advertisements.ShowOptions();
    // Unity Ads reports its result through this callback, while Chartboost reports through
    // didCompleteRewardedVideo.
    unityShowOptions.resultCallback = HandleUnityShowResult;

    if (UnityEngine.Advertisements.Advertisement.isInitialized && UnityEngine.Advertisements.Advertisement.IsReady(unity_reward_zone)) {
      UnityEngine.Advertisements.Advertisement.Show(unity_reward_zone, unityShowOptions);
      Main.DebugLog("ADV-REWARD: SHOW UnityADS!");
    } else if (ChartboostSDK.Chartboost.isInitialized() && ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)) {
      ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
        Main.DebugLog("ADV-REWARD: NO UnityAds, BUT show Charstboost!!!");
    } else {
      Main.DebugLog("NO adv-REWARD!!!");
    }
  }
  
  /// <summary>
  /// Single reward path for both networks; RewardType.None grants nothing.
  /// </summary>
  private void OnRewardedVideoFinish() {
    Main.DebugLog("OnRewardedVideoFinish: " + reward_type.ToString());
    switch(reward_type) {
      case RewardType.Coins:
        Menu.I.CoinsReward();
      break;
      case RewardType.DonateCoins:
        Menu.I.DonateCoinsReward();
      break;
      case RewardType.Fuel:
        Menu.I.FuelReward();
      break;
      case RewardType.Revive:
        // A revive needs a live car controller; without one this reward is dropped.
        if (CarController.I != null) {
          CarController.I.ReviveCar();
        }
      break;
      case RewardType.Upgrade:
        Menu.I.UpgradeReward();
      break;
      
    }
    
    // Re-caches only the rewarded video so that the next one is ready.
    CacheAdv(false);
  }

  
  #endregion
  
  #endregion
  
  #region Update
  
  /// <summary>
  /// Seconds between reward-availability polls in Update.
  /// </summary>
  private float period_check = 1;
  private float nextActionTime = 0.0f;
  /// <summary>
  /// Last polled availability, used to detect the moment a reward becomes available.
  /// </summary>
  bool is_rewarded_loaded;
  
  void Update() {
    // Waits for Init and for the first 10 seconds of play.
    if(!is_init || Time.time < 10) {
      return;
    }
    if(!is_loaded_rewarded_on_start && Time.time > 20) {
      is_loaded_rewarded_on_start = true;
      CacheAdv(false);
    }
    // Pre-caching starts 120 seconds before the next interstitial is due: with the first show at
    // 180 seconds it starts from 60 seconds on, at most once every 60 seconds.
    if(Time.time > adv_next_show_time - 120) {
      if(adv_next_time_check_CACHE == 0 || Time.time > adv_next_time_check_CACHE) {
        CacheAdv(true);
      }
    }
    
    if (Time.time > nextActionTime) {
      nextActionTime = Time.time + period_check;

      // Edge detection: OnRewardedVideoLoaded fires once for each change from unavailable to
      // available.
      if(!is_rewarded_loaded && IsRewardAvailable()) {
        OnRewardedVideoLoaded();
      }
      is_rewarded_loaded = IsRewardAvailable();
    }
  }
  
  #endregion
  
  #region Change Partner
  
  /// <summary>
  /// Counts consecutive Unity Ads picks, giving a cycle of one Chartboost show followed by three
  /// Unity Ads shows.
  /// </summary>
  private int fyber_counter;  
  /// <summary>
  /// Trace from UnityADS with counter 0: Chartboost (0), UnityADS (1), UnityADS (2), UnityADS (3),
  /// Chartboost (0). On AMAZON the pick is always Chartboost.
  /// </summary>
  private void SwitchAdvPartner() {
    if(BridgePHP.sn == SN_PLATFORM.AMAZON) {
      adv_partner = AdvPartner.Charstboost;
    } else if(adv_partner == AdvPartner.UnityADS && (fyber_counter == 0 || fyber_counter == 3)) {
      adv_partner = AdvPartner.Charstboost;
      fyber_counter = 0;
    } else {
      adv_partner = AdvPartner.UnityADS;
      fyber_counter++;
    }
  }
  
  #endregion
  
  #region Chartboost
  
  private void ChartboostInit() {
    // The Chartboost SDK is created, with auto-caching on, only for these three platform values.
    if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON) {
      ChartboostSDK.Chartboost.Create();
      ChartboostSDK.Chartboost.setAutoCacheAds(true);
    }
  }
  
  private void didInitialize(bool status) {
    Main.DebugLog(string.Format("didInitialize: {0}", status));
  }
  
  private void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {
    Main.DebugLog(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
  }
  
  private void didDismissInterstitial(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("didDismissInterstitial: {0}", location));
    // Restores the volume saved at display time, once.
    if(is_set_volume) {
      AudioListener.volume = Menu.last_volume;
      is_set_volume = false;
    }
  }
  
  private void didCloseInterstitial(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("didCloseInterstitial: {0}", location));
    if(is_set_volume) {
      AudioListener.volume = Menu.last_volume;
      is_set_volume = false;
    }
  }
  
  private void didClickInterstitial(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("didClickInterstitial: {0}", location));
  }
  
  private void didCacheInterstitial(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("didCacheInterstitial: {0}", location));
  }
  
  private void didDisplayInterstitial(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("didDisplayInterstitial: {0}", location));
    // Mutes audio during the interstitial and saves the level for the dismiss or close callback.
    Menu.last_volume = AudioListener.volume;
    AudioListener.volume = 0;
    is_set_volume = true;
  }
  
  private void Chartboost_willDisplayVideo(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("Chartboost_willDisplayVideo: {0}", location));
  }
  
  private void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {
    Main.DebugLog(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
  }
  
  private void didDismissRewardedVideo(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("didDismissRewardedVideo: {0}", location));
  }
  
  private void didCloseRewardedVideo(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("didCloseRewardedVideo: {0}", location));
  }
  
  private void didClickRewardedVideo(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("didClickRewardedVideo: {0}", location));
  }
  
  private void didCacheRewardedVideo(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("didCacheRewardedVideo: {0}", location));
  }
  
  private void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward){
    Main.DebugLog(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
    // This is Chartboost's reward path; the reward amount it reports is only logged.
    OnRewardedVideoFinish();
  }
  
  private void didDisplayRewardedVideo(ChartboostSDK.CBLocation location) {
    Main.DebugLog(string.Format("didDisplayRewardedVideo: {0}", location));
  }
  #endregion
  
  #region UnityADS
  string iosGameId = "YOUR_IOS_GAME_ID";
  string androidGameId = "YOUR_ANDROID_GAME_ID";
  bool enableTestMode = false;
  
  public void UnityAdsInit() {
    string gameId = androidGameId;
    // Unity Ads is initialized only on GOOGLE_PLAY or APP_STORE, and only if the id is set, the
    // platform is supported and the SDK is not already running.
    if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE) {
      if (string.IsNullOrEmpty (gameId)) {
        Main.DebugLogError("Failed to initialize Unity Ads. Game ID is null or empty.");
      } else if (!UnityEngine.Advertisements.Advertisement.isSupported) {
        Main.DebugLog("Unable to initialize Unity Ads. Platform not supported.");
      } else if (UnityEngine.Advertisements.Advertisement.isInitialized) {
        Main.DebugLog("Unity Ads is already initialized.");
      } else {
        Main.DebugLog(string.Format("Initialize Unity Ads {0} using Game ID {1} with Test Mode {2}.", Advertisement.version, gameId, enableTestMode));
        UnityEngine.Advertisements.Advertisement.Initialize (gameId, enableTestMode);
      }
    }
  }
  
  
  private void HandleUnityShowResult (UnityEngine.Advertisements.ShowResult result) {
    switch (result) {
    // Only a finished video grants the reward; skipped and failed shows grant nothing.
    case UnityEngine.Advertisements.ShowResult.Finished:
      // Reward user!
      Main.DebugLog("Video completed. User rewarded.");
      OnRewardedVideoFinish();
      break;
    case UnityEngine.Advertisements.ShowResult.Skipped:
      Main.DebugLog("Video was skipped.");
      break;
    case UnityEngine.Advertisements.ShowResult.Failed:
      Main.DebugLogError("Video failed to show.");
      break;
    }
  }
  #endregion
  
  #region Unity Promo
  /// <summary>
  /// Shows the Unity Ads placement "promoPack"+value (for example promoPack2) at most once per
  /// value, recorded in secure prefs; is_test ignores that record. Returns whether it showed.
  /// </summary>
  public bool ShowPromo(int value, bool is_test = false) {
    bool _ret = false;
    var key = "promoPack" + value;
    if(!Main.HAS_KeyPlayersPrefs(key) || is_test) {
      UnityEngine.Advertisements.Advertisement.Show(key);
      Main.SET_SecurePlayersPrefs(key, 1);
      Main.DebugLog("Show " + key);
      Main.AnalyticsPromo(key);
      _ret = true;
    } else {
      Main.DebugLog("Already shown: " + key);
    }
    return _ret;
  }
  #endregion
  
  #region AdMob
  
  /// <summary>
  /// Banner height as a percent of screen height for the last size tried in AdMobInit; stays 100 if
  /// no size was tried.
  /// </summary>
  public static float AdmobPercentHeight = 100;
  
  /// <summary>
  /// Tried in this order, largest first.
  /// </summary>
  private GoogleMobileAds.Api.AdSize[] ad_sizes = new GoogleMobileAds.Api.AdSize[] { 
    GoogleMobileAds.Api.AdSize.Leaderboard,
    GoogleMobileAds.Api.AdSize.IABBanner,
    GoogleMobileAds.Api.AdSize.Banner
  };
  
  private string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";
  GoogleMobileAds.Api.BannerView AdmobBannerView;
  public static bool AdmobIsAdvLoaded;
  
  private void AdMobInit() {
    // Density relative to 160 dpi; Screen.dpi is 0 when unknown, which skips the banner.
    float density = Screen.dpi / 160;
    GoogleMobileAds.Api.AdSize size = GoogleMobileAds.Api.AdSize.Banner;
    bool has_banner = false;

    if (density > 0) {
      foreach (GoogleMobileAds.Api.AdSize si in ad_sizes) {
        float adWidthPixels = si.Width * density;
        float adHeightPixels = si.Height * density;
        
        AdmobPercentHeight = adHeightPixels / Screen.height * 100;
        
        // Takes the first size no taller than 14% of the screen. At density 2 on a 1080-pixel
        // screen, a 90-unit leaderboard is 180 px (16.7%) and is skipped, while a 60-unit IAB
        // banner is 120 px (11.1%) and is chosen. Width is not checked.
        if(AdmobPercentHeight <= 14) {
          size = si;
          has_banner = true;
          break;
        }
      }
    }
    
    if (has_banner) {
      Main.DebugLog("Admob selected banner: " + size.Width + "x" + size.Height + ", perc: " + AdmobPercentHeight + ", dpi: " + density);
      AdmobBannerView = new GoogleMobileAds.Api.BannerView(adUnitId, size, GoogleMobileAds.Api.AdPosition.Bottom);
      AdmobBannerView.OnAdLoaded += BannerView_OnAdLoaded;
      AdmobBannerView.OnAdFailedToLoad += BannerView_OnAdFailedToLoad;
      AdmobBannerView.OnAdOpening += BannerView_OnAdOpening;
      GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
      AdmobBannerView.LoadAd(request);
      
      // The banner loads hidden; AdMobShow reveals it.
      AdMobHide();
    } else {
      Main.DebugLog("Admob banner is not available. DPI: " + density);
    }
  }
  
  /// <summary>
  /// Prevents repeated Hide calls; AdMobShow clears it.
  /// </summary>
  bool is_already_hide;
  
  public void AdMobShow() {
    if(Menu.is_adv_show_interstitial && AdmobBannerView != null) {
      is_already_hide = false;
      AdmobBannerView.Show();
    }
  }
  
  public void AdMobHide() {
    if(Menu.is_adv_show_interstitial && AdmobBannerView != null && !is_already_hide) {
      AdmobBannerView.Hide();
      is_already_hide = true;
    }
  }
  
  private void BannerView_OnAdOpening(object sender, System.EventArgs e) {
    Main.DebugLog("Admob OnAdOpening.");
    
    var _win_name = "NA";
    // Reports the first open window in this order, or "NA" if none is open.
    if(Menu.I.w_complete.gameObject.activeSelf) {
      _win_name = "Results";
    } else if(Menu.I.w_pause.gameObject.activeSelf) {
      _win_name = "Pause";
    } else if(Menu.I.w_exit.gameObject.activeSelf) {
      _win_name = "Exit";
    } else if(Menu.I.w_fuel_low.gameObject.activeSelf) {
      _win_name = "LowFuel";
    } else if(Menu.I.w_garage_no_money.gameObject.activeSelf) {
      _win_name = "NoMoney";
    } else if(Menu.I.w_item_buy.gameObject.activeSelf) {
      _win_name = "ItemBuy";
    }
    
    Main.AnalyticsAdmobClick(_win_name);
  }

  private void BannerView_OnAdLoaded(object sender, System.EventArgs e) {
    // Public flag for other code; nothing here clears it.
    AdmobIsAdvLoaded = true;
    Main.DebugLog("Admob OnAdLoaded.");
    
  }

  private void BannerView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e) {
    Main.DebugLog("Admob OnFailed: "+ e.Message);
  }
  
  #endregion

#region Event Handlers

    void OnEnable() {
        // Subscribed only for the three platform values; elsewhere no Chartboost callback,
        // including the reward, reaches this object.
        if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON) {
            // Listen to all impression-related events
            ChartboostSDK.Chartboost.didInitialize += didInitialize;

            ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
            ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
            ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
            ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitial;
            ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
            ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        
            ChartboostSDK.Chartboost.willDisplayVideo += Chartboost_willDisplayVideo;    
        
            ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
            ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
            ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
            ChartboostSDK.Chartboost.didClickRewardedVideo += didClickRewardedVideo;
            ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
            ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
            ChartboostSDK.Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
        }
    }

    void OnDisable() {
        // Mirrors OnEnable so that the static SDK events stop calling a disabled object.
        if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON) {
            // Remove event handlers
            ChartboostSDK.Chartboost.didInitialize -= didInitialize;
            ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
            ChartboostSDK.Chartboost.didDismissInterstitial -= didDismissInterstitial;
            ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
            ChartboostSDK.Chartboost.didClickInterstitial -= didClickInterstitial;
            ChartboostSDK.Chartboost.didCacheInterstitial -= didCacheInterstitial;
            ChartboostSDK.Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        
            ChartboostSDK.Chartboost.willDisplayVideo -= Chartboost_willDisplayVideo;
        
            ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
            ChartboostSDK.Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
            ChartboostSDK.Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
            ChartboostSDK.Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
            ChartboostSDK.Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
            ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
            ChartboostSDK.Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
        }
    }
#endregion
}
