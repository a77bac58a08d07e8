// Stand-in of the Google Mobile Ads (AdMob) SDK in test mode: a banner loads at once, then shows and hides on request.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {

  public enum AdPosition {
    Bottom
  }

  public class AdSize {
    public static readonly AdSize Banner = new AdSize(320, 50);
    public static readonly AdSize IABBanner = new AdSize(468, 60);
    public static readonly AdSize Leaderboard = new AdSize(728, 90);

    public int Width { get; private set; }
    public int Height { get; private set; }

    public AdSize(int width, int height) {
      Width = width;
      Height = height;
    }
  }

  public class AdRequest {
    private AdRequest() {
    }

    public class Builder {
      public AdRequest Build() {
        return new AdRequest();
      }
    }
  }

  public class AdFailedToLoadEventArgs : EventArgs {
    public string Message { get; set; }
  }

  public class BannerView {
    public event EventHandler<EventArgs> OnAdLoaded;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
    public event EventHandler<EventArgs> OnAdOpening;

    private readonly AdSize size;
    private readonly AdPosition position;
    private bool is_loaded;
    private bool is_visible = true;

    public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
      size = adSize;
      this.position = position;
    }

    /// <summary>
    /// In this stub the banner loads and OnAdLoaded fires within the call, and OnAdFailedToLoad and
    /// OnAdOpening are never raised. The real SDK loads over the network and raises these events
    /// later.
    /// </summary>
    public void LoadAd(AdRequest request) {
      is_loaded = true;
      if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
      ShowState();
    }

    public void Show() {
      is_visible = true;
      ShowState();
    }

    public void Hide() {
      is_visible = false;
      ShowState();
    }

    private void ShowState() {
      if (is_loaded) {
        Debug.Log("AdMob banner " + size.Width + "x" + size.Height + " at " + position + (is_visible ? " shown" : " hidden"));
      }
    }
  }
}
