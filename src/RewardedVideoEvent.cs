/// <summary>
/// What GoogleMobileAdsManager.ShowRewardedVideo reports to its callback.
/// </summary>
public enum RewardedVideoEvent
{
    FAILED,
    OPENED,
    REWARDED,
    CLOSED
}
