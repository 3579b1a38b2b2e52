/// <summary>
/// Names the four ad formats: rewarded video, interstitial, native and banner.
/// </summary>
public enum AdsShowType
{
    RewardedVideo,
    InterstitialAd,
    NativeAd,
    BannerAd
}
