/// <summary>
/// What GoogleMobileAdsManager.ShowInterstitial reports to its callback.
/// </summary>
public enum InterstitialEvent
{
    OPENED,
    LOADED,
    FAILED,
    CLOSED
}
