// Stand-in for the AnyThinkAds (TopOn) ad SDK API: no network, so no ad is ever ready, a load
// reports "no fill" to the listener and a show does nothing.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public interface ATSDKInitListener
    {
        void initSuccess();
        void initFail(string message);
    }

    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdLoadFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayStart(string placementId);
        void onRewardedVideoAdPlayEnd(string placementId);
        void onRewardedVideoAdPlayFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward);
        void onRewardedVideoAdPlayClicked(string placementId);
        void onReward(string placementId);
    }

    public interface ATInterstitialAdListener
    {
        void onInterstitialAdClick(string placementId);
        void onInterstitialAdClose(string placementId);
        void onInterstitialAdEndPlayingVideo(string placementId);
        void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message);
        void onInterstitialAdLoad(string placementId);
        void onInterstitialAdLoadFail(string placementId, string code, string message);
        void onInterstitialAdShow(string placementId);
        void onInterstitialAdStartPlayingVideo(string placementId);
        void onInterstitialAdFailedToShow(string placementId);
    }

    public interface ATNativeAdListener
    {
        void onAdLoaded(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpressed(string placementId);
        void onAdClicked(string placementId);
        void onAdVideoStart(string placementId);
        void onAdVideoEnd(string placementId);
        void onAdVideoProgress(string placementId, int progress);
    }

    public interface ATBannerAdListener
    {
        void onAdAutoRefresh(string placementId);
        void onAdAutoRefreshFail(string placementId, string code, string message);
        void onAdClick(string placementId);
        void onAdClose(string placementId);
        void onAdImpress(string placementId);
        void onAdLoad(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdCloseButtonTapped(string placementId);
    }

    public static class ATSDKAPI
    {
        public static void setChannel(string channel) { }
        public static void initCustomMap(Dictionary<string, string> customMap) { }
        public static void setLogDebug(bool debug) { }
        public static void addNetworkGDPRInfo(int networkType, Dictionary<string, object> info) { }

        /// <summary>
        /// Calls initSuccess at once, before returning, for any app id or key; the TopOn SDK
        /// reports initFail when its initialization fails.
        /// </summary>
        public static void initSDK(string appId, string appKey, ATSDKInitListener listener)
        {
            listener.initSuccess();
        }
    }

    public class ATRewardedVideo
    {
        public static ATRewardedVideo Instance { get; } = new ATRewardedVideo();
        private ATRewardedVideoListener listener;

        private ATRewardedVideo() { }
        public void setListener(ATRewardedVideoListener listener) { this.listener = listener; }
        public void addsetting(string placementId, Dictionary<string, object> settings) { }
        /// <summary>
        /// Always false in this stub, so every readiness check fails; in the SDK this is true once
        /// an ad for the placement has loaded.
        /// </summary>
        public bool hasAdReady(string placementId) { return false; }
        /// <summary>
        /// Does nothing and calls no listener, unlike the SDK, which plays a ready ad.
        /// </summary>
        public void showAd(string placementId) { }

        public void loadVideoAd(string placementId, Dictionary<string, string> extra)
        {
            // Reports a load failure with code -1 straight away and nothing afterwards, while the
            // SDK requests an ad and calls the loaded or failed callback when the request ends.
            // The interstitial, native and banner loads below behave the same way.
            listener?.onRewardedVideoAdLoadFail(placementId, "-1", "no fill");
        }
    }

    public class ATInterstitialAd
    {
        public static ATInterstitialAd Instance { get; } = new ATInterstitialAd();
        private ATInterstitialAdListener listener;

        private ATInterstitialAd() { }
        public void setListener(ATInterstitialAdListener listener) { this.listener = listener; }
        public bool hasInterstitialAdReady(string placementId) { return false; }
        public void showInterstitialAd(string placementId) { }

        public void loadInterstitialAd(string placementId, Dictionary<string, string> extra)
        {
            listener?.onInterstitialAdLoadFail(placementId, "-1", "no fill");
        }
    }

    public class ATNativeAd
    {
        public static ATNativeAd Instance { get; } = new ATNativeAd();
        private ATNativeAdListener listener;

        private ATNativeAd() { }
        public void setListener(ATNativeAdListener listener) { this.listener = listener; }
        public void setLocalExtra(string placementId, Dictionary<string, string> extra) { }
        public bool hasAdReady(string placementId) { return false; }
        public void renderAdToScene(string placementId, ATNativeAdView view) { }
        public void cleanAdView(string placementId, ATNativeAdView view) { }

        public void loadNativeAd(string placementId, Dictionary<string, string> extra)
        {
            listener?.onAdLoadFail(placementId, "-1", "no fill");
        }
    }

    public class ATBannerAd
    {
        public static ATBannerAd Instance { get; } = new ATBannerAd();
        private ATBannerAdListener listener;

        private ATBannerAd() { }
        public void setListener(ATBannerAdListener listener) { this.listener = listener; }
        public void showBannerAd(string placementId) { }
        public void showBannerAd(string placementId, ATRect rect) { }
        public void hideBannerAd(string placementId) { }
        public void cleanBannerAd(string placementId) { }

        public void loadBannerAd(string placementId, Dictionary<string, object> extra)
        {
            listener?.onAdLoadFail(placementId, "-1", "no fill");
        }
    }

    public static class ATBannerAdLoadingExtra
    {
        public const string kATBannerAdLoadingExtraBannerAdSizeStruct = "banner_ad_size_struct";
    }

    public class ATSize
    {
        public ATSize(int width, int height, bool usesPixel) { }
    }

    public class ATRect
    {
        public ATRect(int x, int y, int width, int height, bool usesPixel) { }
    }

    public class ATNativeItemProperty
    {
        public ATNativeItemProperty(int x, int y, int width, int height, string backgroundColor, string textColor, int textSize, bool usesPixel) { }
    }

    public class ATNativeConfig
    {
        public ATNativeItemProperty parentProperty;
        public ATNativeItemProperty adLogoProperty;
        public ATNativeItemProperty appIconProperty;
        public ATNativeItemProperty ctaButtonProperty;
        public ATNativeItemProperty descProperty;
        public ATNativeItemProperty mainImageProperty;
        public ATNativeItemProperty titleProperty;
    }

    public class ATNativeAdView
    {
        public ATNativeAdView(ATNativeConfig config) { }
    }
}
