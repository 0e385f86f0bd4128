using UnityEngine;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Single persistent manager for banner, interstitial and rewarded video ads.
/// </summary>
public class GoogleMobileAdsManager : MonoBehaviour
{
    public static GoogleMobileAdsManager Instance;

    public string IOSBannerAdUnitID = string.Empty;
    public string IOSInterstitialAdUnitID = string.Empty;
    public string IOSRewardedVideoAdUnitID = string.Empty;
    public string AndroidBannerAdUnitID = string.Empty;
    public string AndroidInterstitialAdUnitID = string.Empty;
    public string AndroidRewardedVideoAdUnitID = string.Empty;

    [Tooltip("The number of times reloading an ad will be attempted if it fails to load")]
    public int loadAttempts;

    private int currentLoadAttempts;

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    private bool rewardBasedEventHandlersSet = false;
    private bool showRewardedVideoWhenLoaded = false;
    private bool bannerHidden = false;

    private Action<InterstitialEvent> interstitialCallback;
    private Action<RewardedVideoEvent> rewardedVideoCallback;

    private void Awake()
    {
        // A second copy destroys its whole object and returns before requesting a banner.
        if (GoogleMobileAdsManager.Instance != null && GoogleMobileAdsManager.Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        GoogleMobileAdsManager.Instance = this;
        DontDestroyOnLoad(this.gameObject);

        // A banner is requested at startup and shown as soon as it loads.
        RequestBanner();
    }

    #region BannerAds
    //creates a banner and request a new ad for it
    public void RequestBanner()
    {
#if UNITY_IOS
        string adUnitId = IOSBannerAdUnitID;
#else
        string adUnitId = AndroidBannerAdUnitID;
#endif

        // Each call creates a new banner view without destroying the previous one.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        bannerView.OnAdFailedToLoad += OnBannerAdFailedToLoad;
        bannerView.OnAdLoaded += OnBannerAdLoaded;

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }


    //Shows banner ad if not null, else request a new one before showing
    public void ShowBanner()
    {
        bannerHidden = false;
        if (bannerView != null)
        {
            bannerView.Show();
        }
        else
        {
            RequestBanner();
            // RequestBanner sets bannerView synchronously, so Show here acts on the new view
            // before its ad loads.
            bannerView.Show();
        }

    }

    //Hides banner ad if not null
    public void HideBanner()
    {
        bannerHidden = true;
        if (bannerView != null)
            bannerView.Hide();
    }


    //Destroys the banner ad
    public void DestroyBanner()
    {
        // Clearing bannerView makes a later ShowBanner request a new banner.
        if (bannerView != null)
            bannerView.Destroy();
        bannerView = null;
    }

    private void OnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Banner failed to load: " + e.Message);
    }

    private void OnBannerAdLoaded(object sender, EventArgs e)
    {
        Debug.Log("Banner Loaded");
        // Shows the banner as soon as it loads, unless HideBanner was called since the last show.
        if (!bannerHidden)
            bannerView.Show();
    }
    #endregion

    #region InterstitialAds
    public void RequestInterstitial()
    {
#if UNITY_IOS
        string adUnitId = IOSInterstitialAdUnitID;
#else
        string adUnitId = AndroidInterstitialAdUnitID;
#endif

        // Creates a new interstitial per request, with its handlers attached to that instance
        // only.
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdOpening += HandleInterstitialAdOpened;
        interstitial.OnAdLoaded += HandleInterstitialAdLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialAdFailedToLoad;
        interstitial.OnAdClosed += HandleInterstitialClosed;

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    private void HandleInterstitialAdOpened(object sender, EventArgs e)
    {
        Debug.Log("HandleInterstitialAdOpened");

        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.OPENED);
        }
    }

    private void HandleInterstitialAdLoaded(object sender, EventArgs e)
    {
        // The interstitial is shown as soon as it loads, so requesting one also displays it.
        interstitial.Show();
        Debug.Log("HandleInterstitialAdLoaded");

        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.LOADED);
        }
    }

    private void HandleInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("HandleInterstitialFailedToLoad: " + e.Message);

        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.FAILED);
        }
    }

    private void HandleInterstitialClosed(object sender, EventArgs e)
    {
        // interstitial keeps the destroyed instance; IsLoaded on it is what decides whether
        // ShowInterstitial requests again.
        interstitial.Destroy();

        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.CLOSED);
        }
    }

    public void ShowInterstitial(Action<InterstitialEvent> OnComplete)
    {
        // Replaces any earlier callback, so only the latest caller receives events.
        interstitialCallback = OnComplete;

        // When nothing is ready this only requests; the loaded handler then shows it.
        if (interstitial == null || !interstitial.IsLoaded())
        {
            Debug.Log("Video not ready, show video");

            RequestInterstitial();
        }
        else
        {
            Debug.Log("ShowInterstitial");
            interstitial.Show();
        }
    }
    #endregion

    #region RewardedAds
    public void RequestRewardBasedVideoAd()
    {
#if UNITY_IOS
        string adUnitId = IOSRewardedVideoAdUnitID;
#else
        string adUnitId = AndroidRewardedVideoAdUnitID;
#endif

        // The rewarded video object is shared by the library, so handlers are attached only once.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            rewardBasedEventHandlersSet = true;
        }

        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    private void HandleRewardBasedVideoLoaded(object sender, System.EventArgs e)
    {
        // Shows only when a caller asked to show; a preloaded video waits for ShowRewardedVideo.
        if (showRewardedVideoWhenLoaded && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }

        showRewardedVideoWhenLoaded = false;
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, System.EventArgs e)
    {
        // Retries until loadAttempts failures; with loadAttempts 3, the third failure reports
        // FAILED. With 0 or less the first failure reports at once.
        currentLoadAttempts++;

        if (currentLoadAttempts < loadAttempts)
        {
            RequestRewardBasedVideoAd();
        }
        else
        {
            // Nothing is left to show, so a later preload must not pop up.
            showRewardedVideoWhenLoaded = false;

            if (rewardedVideoCallback != null)
            {
                rewardedVideoCallback(RewardedVideoEvent.FAILED);
            }
        }
    }

    private void HandleRewardBasedVideoOpened(object sender, System.EventArgs e)
    {
        if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.OPENED);
        }
    }

    private void HandleRewardBasedVideoStarted(object sender, System.EventArgs e)
    {
        //do nothing
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        // Clearing the reference makes the next ShowRewardedVideo request a fresh load.
        rewardBasedVideo = null;

        if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.REWARDED);
        }
    }

    private void HandleRewardBasedVideoClosed(object sender, System.EventArgs e)
    {
        rewardBasedVideo = null;

        if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.CLOSED);
        }
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs e)
    {
        //do nothing
    }

    public void ShowRewardedVideo(Action<RewardedVideoEvent> OnStatusChanged)
    {
        rewardedVideoCallback = OnStatusChanged;

        // Each show request gets the full retry budget again.
        currentLoadAttempts = 0;

        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();

            showRewardedVideoWhenLoaded = false;
        }
        else
        {
            showRewardedVideoWhenLoaded = true;

            RequestRewardBasedVideoAd();
        }
    }

    /// <summary>
    /// True between a show request and the load that satisfies it.
    /// </summary>
    public bool IsTryingToShowRewardedVideo()
    {
        return showRewardedVideoWhenLoaded;
    }
    #endregion
}
