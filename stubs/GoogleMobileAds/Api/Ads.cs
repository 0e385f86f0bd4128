// Stand-in for the Google Mobile Ads SDK: the ad types that GoogleMobileAdsManager uses. No ad
// service is reached: a load with an empty ad unit id fails, any other loads at once, and a shown
// ad raises its events at once and is logged to the console in place of the screen.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class CustomNativeTemplateAd { }

    public abstract class Ad
    {
        protected string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        protected Ad(string adUnitId) => this.adUnitId = adUnitId;

        public bool IsLoaded() => loaded;
        public void Destroy() => Unload("destroyed");

        public void LoadAd(AdRequest request)
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
        }

        protected void Log(string what) => Debug.Log(GetType().Name + " " + adUnitId + " " + what);

        protected void Unload(string what)
        {
            loaded = false;
            Log(what);
        }

        protected void Open() => OnAdOpening?.Invoke(this, EventArgs.Empty);
        protected void Close() => OnAdClosed?.Invoke(this, EventArgs.Empty);
    }

    public class BannerView : Ad
    {
        /// <summary>
        /// The size and position are ignored; the SDK uses them to size and place the banner.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { }
        public void Show() => Log("shown");
        public void Hide() => Log("hidden");
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }

        public void Show()
        {
            Unload("shown");
            Open();
            Close();
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        /// <summary>
        /// Handlers are discarded, so it never fires; the SDK raises it when a tap on the ad leaves
        /// the app.
        /// </summary>
        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        RewardBasedVideoAd() : base(null) { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            LoadAd(request);
        }

        public void Show()
        {
            Unload("shown");
            Open();
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // A fixed reward; the SDK reports the type and amount set up for the ad unit.
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            Close();
        }
    }
}
