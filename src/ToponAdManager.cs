/*
 * Runs the game's mediation ads on Android. Start sets up the SDK, sends consent values for each
 * network, and preloads a rewarded video, an interstitial, a native ad and a banner. The public
 * Show methods store one AdContext per ad kind, holding the event source and an optional
 * SendMessage callback. They then show a ready ad or start a load. Nested listener classes receive
 * SDK callbacks, reload the ad kind that just finished, and call OnAdShown, OnAdClicked,
 * OnAdClosed or OnAdReward. Those look up the latest context and dispatch Ads_CommonEvent through
 * the StrangeIoC dispatcher. Off Android, showing a rewarded video or interstitial grants the
 * reward at once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using AnyThinkAds.Api;
using AnyThinkAds.Demo;
using AnyThinkAds.ThirdParty.MiniJSON;
using Object = UnityEngine.Object;

/// <summary>
/// Sits on a scene GameObject. Awake publishes it as Instance, and on Android InitSDK keeps the
/// object across scene loads, so SDK callbacks still reach a live manager.
/// </summary>
public class ToponAdManager: MonoBehaviour
{
    //激励视频id
    private string mPlacementId_rewardVideo_all = "YOUR_REWARDED_VIDEO_PLACEMENT_ID";
    //插页广告id
    private string mPlacementId_interstitial_all = "YOUR_INTERSTITIAL_PLACEMENT_ID";
    //图片插页广告id
    private string mPlacementId_interstitial_image = "YOUR_INTERSTITIAL_IMAGE_PLACEMENT_ID";
    /// <summary>
    /// Holds the interstitial placement that is currently loaded. Init sets it to the image
    /// placement. ShowInterstitialAd switches it when the caller asks for the other kind, which
    /// forces a fresh load instead of an immediate show.
    /// </summary>
    private string curInterstitial="";
    //原生广告接入点id
    private string mPlacementId_native_all = "YOUR_NATIVE_PLACEMENT_ID";
    //banner广告接入点id
    private string mPlacementId_banner_all = "YOUR_BANNER_PLACEMENT_ID";

     /// <summary>
     /// Start swaps in the alternate app id when isdy is set, before InitSDK hands the id and key
     /// to the SDK.
     /// </summary>
     private string _anyThinkAdsAppId = "YOUR_ANYTHINK_APP_ID";
     private string _anyThinkAdsAppKey = "YOUR_ANYTHINK_APP_KEY";
    /// <summary>
    /// Awake assigns this with no duplicate check, so the last manager to wake wins, and it stays
    /// null until then.
    /// </summary>
    private static ToponAdManager _instance;
    public static ToponAdManager Instance {
        get { return _instance; }
    }
    /// <summary>
    /// Keeps only the latest context per ad kind. Each Show call replaces it, which resets that
    /// kind's click, reward and close counters.
    /// </summary>
    private readonly IDictionary<AdsShowType, AdContext> _adContextMap = new Dictionary<AdsShowType, AdContext>();
    
    /// <summary>
    /// Time.time of the latest rewarded video load request. ReloadVideoIfNecessary measures from
    /// it.
    /// </summary>
    private float _loadRewardVideoTime;

    /// <summary>
    /// Seconds a rewarded video load may stay pending before a show attempt with no ready video
    /// triggers another load.
    /// </summary>
    private float _checkReloadRewardVideoTime = 30f;

    /// <summary>
    /// The listeners are created on the first load of their ad kind and registered with the SDK
    /// only then.
    /// </summary>
    private RewardedVideokListener _rewardedVideoListener;

    private NativeAdListener _nativeAdListener;

    private InterstitialAdListener _interstitialAdListener;
    
    private BannerCallback bannerCallback;
    
    /// <summary>
    /// Set only when ShowInterstitialAd had to start a load. onInterstitialAdLoad then shows the ad
    /// as soon as it arrives and clears the flag, so preloads from Init or from close callbacks
    /// never pop up on their own.
    /// </summary>
    private bool isShowInterstitial = false;


    /// <summary>
    /// Only logs. Init starts loading ads right after initSDK without waiting for initSuccess.
    /// </summary>
    class SdkInitListener : ATSDKInitListener
    {
        public void initSuccess() {
            Debug.Log("[Ad.InitListener] Developer callback SDK initSuccess");
        }

        public void initFail(string msg) {
            Debug.Log("[Ad.InitListener] Developer callback SDK initFail:" + msg);
        }
    }

    /// <summary>
    /// Turns interstitial SDK callbacks into manager calls. Load failures, show failures and video
    /// start or end are only logged, so they dispatch nothing.
    /// </summary>
    class InterstitialAdListener : ATInterstitialAdListener
    {
        private readonly ToponAdManager _adManager;

        public InterstitialAdListener(ToponAdManager adManager)
        {
            _adManager = adManager;
            
        }

        public void onInterstitialAdClick(string unitId) {
            Debug.Log("[Ad.IAListener] callback onInterstitialAdClick :" + unitId);

            if (_adManager != null)
            {
                _adManager.OnAdClicked(AdsShowType.InterstitialAd);
            }
        }

        /// <summary>
        /// Reloads the same unit for the next show, then treats the close as the reward. The show's
        /// SendMessage callback and the Rewarded dispatch therefore fire on close, at most once per
        /// show.
        /// </summary>
        public void onInterstitialAdClose(string unitId) {
            Debug.Log("[Ad.IAListener]  onInterstitialAdClose :" + unitId);
            _adManager.LoadInterstitialAd(unitId);
           
            _adManager.OnAdReward(AdsShowType.InterstitialAd);
        }

        public void onInterstitialAdEndPlayingVideo(string unitId) {
            Debug.Log("[Ad.IAListener]  onInterstitialAdEndPlayingVideo :" + unitId);
        }

        public void onInterstitialAdFailedToPlayVideo(string unitId, string code, string message) {
            Debug.Log("[Ad.IAListener]  onInterstitialAdFailedToPlayVideo :" + unitId + "--code:" + code + "--msg:" + message);
        }

        public void onInterstitialAdLoad(string unitId) {
            Debug.Log("[Ad.IAListener]  onInterstitialAdLoad :" + unitId);
            // Shows straight away only when a pending ShowInterstitialAd asked for it. A preload
            // just stays ready for the next show call.
            if (_adManager.isShowInterstitial)
            {
                ATInterstitialAd.Instance.showInterstitialAd(unitId);
            }
            // Cleared after every load, so one requested show consumes the flag and a later
            // preload does not show.
            _adManager.isShowInterstitial = false;

        }

        public void onInterstitialAdLoadFail(string unitId, string code, string message) {
            Debug.Log("[Ad.IAListener]  onInterstitialAdLoadFail :" + unitId + "--code:" + code + "--msg:" + message);
        }

        public void onInterstitialAdShow(string unitId) {
            Debug.Log("[Ad.IAListener]  onInterstitialAdShow :" + unitId);
        }

        public void onInterstitialAdStartPlayingVideo(string unitId) {
            Debug.Log("[Ad.IAListener]  onInterstitialAdStartPlayingVideo :" + unitId);
        }

        public void onInterstitialAdFailedToShow(string unitId)
        {
            Debug.Log("Developer callback onInterstitialAdFailedToShow :"+unitId );
        }
    }

    /// <summary>
    /// Only play start, close, click and reward reach the manager. Load and play failures are just
    /// logged, so a failed video sends no event and runs no callback.
    /// </summary>
    class RewardedVideokListener : ATRewardedVideoListener
    {
        private readonly ToponAdManager _adManager;

        public RewardedVideokListener(ToponAdManager adManager)
        {
            _adManager = adManager;
        }

        public void onRewardedVideoAdLoaded(string unitId) {
            Debug.Log("[Ad.RVListener] onRewardedVideoAdLoaded------");
        }

        public void onRewardedVideoAdLoadFail(string unitId, string code, string message) {
            Debug.Log("[Ad.RVListener] onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
        }

        public void onRewardedVideoAdPlayStart(string unitId) {
            Debug.Log("[Ad.RVListener] onRewardedVideoAdPlayStart------");

            if (_adManager != null)
            {
                _adManager.OnAdShown(AdsShowType.RewardedVideo);
            }
        }

        public void onRewardedVideoAdPlayEnd(string unitId) {
            Debug.Log("[Ad.RVListener] onRewardedVideoAdPlayEnd------");
        }

        public void onRewardedVideoAdPlayFail(string unitId, string code, string message) {
            Debug.Log("[Ad.RVListener] onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
        }

        /// <summary>
        /// The next video load starts before Closed is reported, so one is already on its way for
        /// the next ShowVideo. isReward is only logged; the reward itself arrives through onReward.
        /// </summary>
        public void onRewardedVideoAdPlayClosed(string unitId, bool isReward) {
            Debug.Log("[Ad.RVListener] onRewardedVideoAdPlayClosed------isReward:" + isReward);
             _adManager.LoadVideo();
            if (_adManager != null)
            {
                _adManager.OnAdClosed(AdsShowType.RewardedVideo);
            }
        }

        public void onRewardedVideoAdPlayClicked(string unitId) {
            Debug.Log("[Ad.RVListener] onRewardVideoAdPlayClicked------");

            if (_adManager != null)
            {
                _adManager.OnAdClicked(AdsShowType.RewardedVideo);
            }
        }

        /// <summary>
        /// The only path to the rewarded video reward. OnAdReward runs the callback and dispatches
        /// Rewarded once per context, even if the SDK reports several rewards.
        /// </summary>
        public void onReward(string unitId)
        {

            Debug.Log("[Ad.RewardedVideoCallback] onReward------");

            if (_adManager != null)
            {
                _adManager.OnAdReward(AdsShowType.RewardedVideo);
            }
        }
    }
    /// <summary>
    /// Turns native ad callbacks into manager calls. Loads and load failures are only logged, so a
    /// finished load does not render anything by itself.
    /// </summary>
    class NativeAdListener : ATNativeAdListener
    {

        private readonly ToponAdManager _adManager;

        

        public NativeAdListener(ToponAdManager adManager)
        {
            _adManager = adManager;
        }

        public void onAdLoaded(string unitId) {
            Debug.Log("[Ad.NADListener] onAdLoaded------:"+unitId);
        }
        public void onAdLoadFail(string unitId, string code, string message) {
            Debug.Log("[Ad.NADListener] onAdLoadFail------:" + unitId + "--code:" + code + "--msg:" + message);
        }
        /// <summary>
        /// Reports Shown and starts loading the next native ad at once, so one can be ready for the
        /// following ShowNativeAd.
        /// </summary>
        public void onAdImpressed(string unitId) {
            Debug.Log("[Ad.NADListener] onAdImpressed------:" + unitId);
            if (_adManager != null)
            {
                _adManager.OnAdShown(AdsShowType.NativeAd);
                _adManager.LoadNativeAd();
            }
        }
        public void onAdClicked(string unitId) {
            Debug.Log("[Ad.NADListener] onAdClicked------:" + unitId);
            
            if (_adManager != null)
            {
                _adManager.OnAdClicked(AdsShowType.NativeAd);
            }
        }
        /// <summary>
        /// Video native ads report Shown and reload here as well. OnAdShown does not deduplicate,
        /// so an ad that both impresses and starts a video dispatches Shown twice and requests two
        /// loads.
        /// </summary>
        public void onAdVideoStart(string unitId) {
            Debug.Log("[Ad.NADListener] onAdVideoStart------:" + unitId);
            
            if (_adManager != null)
            {
                _adManager.OnAdShown(AdsShowType.NativeAd);
                _adManager.LoadNativeAd();
            }
        }
        /// <summary>
        /// The end of the video is reported as Closed, once per context because of CloseTimes.
        /// </summary>
        public void onAdVideoEnd(string unitId) {
            Debug.Log("[Ad.NADListener] onAdVideoEnd------:" + unitId);
             if (_adManager != null)
            {
                _adManager.OnAdClosed(AdsShowType.NativeAd);
            }
        }
        public void onAdVideoProgress(string unitId, int progress) {
            Debug.Log("[Ad.NADListener] onAdVideoProgress------:" + unitId);
        }
    }
    /// <summary>
    /// Turns banner callbacks into manager calls. Auto-refresh events, load failures and
    /// close-button taps are only logged.
    /// </summary>
    class BannerCallback : ATBannerAdListener
    {

        private readonly ToponAdManager _adManager;

        public BannerCallback(ToponAdManager adManager)
        {
            _adManager = adManager;

        }

        /** 自动刷新开始后的回调 */
        public void onAdAutoRefresh(string unitId) {
            Debug.Log("Developer callback onAdAutoRefresh :" + unitId);
        }

        /** 自动刷新开始后，请求失败的回调 */
        public void onAdAutoRefreshFail(string unitId, string code, string message) {
            Debug.Log("Developer callback onAdAutoRefreshFail : " + unitId + "--code:" + code + "--msg:" + message);
        }
        /// <summary>
        /// Reports the click, then requests a fresh banner. loadBannerAd first removes the current
        /// one, so the clicked banner disappears until the new one loads.
        /// </summary>
        public void onAdClick(string unitId) {
            Debug.Log("Developer callback onAdClick :" + unitId);
            if (_adManager != null)
            {
                _adManager.OnAdClicked(AdsShowType.BannerAd);
                _adManager.loadBannerAd();
            }


        }
        public void onAdClose(string unitId) {
            Debug.Log("Developer callback onAdClose :" + unitId);
            if (_adManager != null)
            {
                _adManager.OnAdClosed(AdsShowType.BannerAd);
            }

        }
        public void onAdImpress(string unitId) {
            Debug.Log("Developer callback onAdImpress :" + unitId);
            if (_adManager != null)
            {
                _adManager.OnAdShown(AdsShowType.BannerAd);
            }
        }
        /// <summary>
        /// Every successful load, including one after a click, is shown immediately at the bottom
        /// of the screen through showBannerAd.
        /// </summary>
        public void onAdLoad(string unitId) {
            Debug.Log("Developer callback onAdLoad :" + unitId);
            if (_adManager != null)
            {
                _adManager.showBannerAd();
            }
        }
        public void onAdLoadFail(string unitId, string code, string message) {
            Debug.Log("Developer callback onAdLoadFail : : " + unitId + "--code:" + code + "--msg:" + message);
        }
        public void onAdCloseButtonTapped(string unitId) {
            Debug.Log("onAdCloseButtonTapped : : " + unitId);
        }
    }

    /// <summary>
    /// One record per show request. It ties later SDK callbacks back to the caller that asked for
    /// the ad.
    /// </summary>
    private class AdContext
    {
        /// <summary>
        /// Sent as the source of every AdsEvent. OnAdShown skips dispatch when this is null; the
        /// other handlers do not check it.
        /// </summary>
        public readonly object AdsEventSource;
        public readonly AdsShowType ShowType;
        /// <summary>
        /// Built by AddAdContext. OnAdReward runs it only on the first reward of this context.
        /// </summary>
        public readonly Action Callback;
        public string UnitId;
        /// <summary>
        /// Each counter makes its event dispatch only while it is still 0, that is, on the first
        /// occurrence. Later occurrences only increment it.
        /// </summary>
        public int ClickTimes;
        public int RewardTimes;
        public int CloseTimes;
        
        public AdContext(object adsEventSource, AdsShowType showType, Action callback)
        {
            AdsEventSource = adsEventSource;
            ShowType = showType;
            Callback = callback;
        }
    }

    /// <summary>
    /// Public, so it can be set in the Inspector. It must be set before Start, which reads it once
    /// to swap in the alternate ids.
    /// </summary>
    public bool isdy = false;


    /// <summary>
    /// Runs before Start, so Instance is already available to other scripts' Start methods.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Replaces the app credentials and every placement id before Init uses them. Changing the
        // flag after Start has no effect.
        if(isdy){
            _anyThinkAdsAppId = "YOUR_ANYTHINK_APP_ID_ALT";
            _anyThinkAdsAppKey = "YOUR_ANYTHINK_APP_KEY";

            //激励视频id
            mPlacementId_rewardVideo_all = "YOUR_REWARDED_VIDEO_PLACEMENT_ID_ALT";
            //插页广告id
            mPlacementId_interstitial_all = "YOUR_INTERSTITIAL_PLACEMENT_ID_ALT";
            //图片插页广告id
            mPlacementId_interstitial_image = "YOUR_INTERSTITIAL_PLACEMENT_ID_ALT";
            //原生广告接入点id
            mPlacementId_native_all = "YOUR_NATIVE_PLACEMENT_ID_ALT";
            //banner广告接入点id
            mPlacementId_banner_all = "YOUR_BANNER_PLACEMENT_ID_ALT";
        }

        // On platforms other than Android this does nothing, so no SDK calls or preloads happen
        // there.
        Init();
    }

    /// <summary>
    /// 广告聚合平台接入流程
    /// 1.聚合平台初始化及GDPR设置
    /// </summary>
    void Init()
    {
        // Order matters: the SDK and consent are set first, then each ad kind is preloaded so a
        // show call can find something ready.
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            ATManager.loadToolsPlugins();
            // 走 聚合平台 加载流程 初始化SDK
            InitSDK();
            // 设置 GDPR
            ShowGDPRAuth();
            LoadVideo();
            // The image placement is loaded first, so the first ShowInterstitialAd that asks for
            // the other placement switches ids and has to load.
            curInterstitial = mPlacementId_interstitial_image;
            LoadInterstitialAd(curInterstitial);
            LoadNativeAd();
            // Invoke finds the method by its name string, so renaming loadBannerAd would stop the
            // banner from loading. The banner request starts half a second after the other loads.
            Invoke("loadBannerAd", 0.5f);
        }
    }

    void InitSDK()
    {
        // Runs only on the Android path from Init, so only there does the manager survive scene
        // changes.
        DontDestroyOnLoad(gameObject);
        

        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("[Ad] Developer Version of the runtime: " + UnityEngine.Application.unityVersion);
            Debug.Log("[Ad] Developer init sdk");
            Debug.Log("[Ad] Developer Screen size : {" + Screen.width + ", " + Screen.height + "}");

            // The channel and custom map are fixed strings passed to the SDK before initSDK is
            // called.
            ATSDKAPI.setChannel("unity3d_test_channel");

            ATSDKAPI.initCustomMap(new Dictionary<string, string>
            {
                {"unity3d_data", "test_data"},
            });

            // SDK debug logging is turned on for every build that runs this.
            ATSDKAPI.setLogDebug(true);
            ATSDKAPI.initSDK(_anyThinkAdsAppId, _anyThinkAdsAppKey, new SdkInitListener());
        }
    }

    void ShowGDPRAuth()
    {
        Debug.Log("[Ad] Developer showGDPRAuth");
        
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            AddNetworkGDPR();
        }
    }

    /// <summary>
    /// Sends one key/value map per integer network id. The keys and value formats differ by id; for
    /// example, id 3 gets GDPRAvailable "true" and GDPRScope "1". A fresh map is built for each id,
    /// because reusing one would carry earlier keys forward and the second Add of Consent would
    /// throw.
    /// </summary>
    private void AddNetworkGDPR()
    {

        Debug.Log("[Ad] Developer addNetworkGDPR");
        
        Dictionary<string, object> sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("ConsentStaus", "true");
        ATSDKAPI.addNetworkGDPRInfo(2, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("GDPRAvailable", "true");
        sdkInfo.Add("GDPRScope", "1");
        ATSDKAPI.addNetworkGDPRInfo(3, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("ConsentString", "");
        sdkInfo.Add("GDPRScope", "true");
        ATSDKAPI.addNetworkGDPRInfo(4, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("HasUserConstent", "true");
        ATSDKAPI.addNetworkGDPRInfo(5, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("GDPRAvailable", "1");
        ATSDKAPI.addNetworkGDPRInfo(6, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("Consent", "true");
        ATSDKAPI.addNetworkGDPRInfo(7, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("restrictData", "true");
        ATSDKAPI.addNetworkGDPRInfo(9, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("userConsent", "1");
        sdkInfo.Add("subjectGDPR", "true");
        ATSDKAPI.addNetworkGDPRInfo(10, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("Consent", "true");
        ATSDKAPI.addNetworkGDPRInfo(11, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("GDPRConsent", "true");
        ATSDKAPI.addNetworkGDPRInfo(12, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("Consent", "true");
        ATSDKAPI.addNetworkGDPRInfo(13, sdkInfo);

        sdkInfo = new Dictionary<string, object>();
        sdkInfo.Add("GDPRConstentString", "1");
        sdkInfo.Add("GDPRRequired", "true");
        ATSDKAPI.addNetworkGDPRInfo(14, sdkInfo);
    }

    //广告额外的属性（可选）
    private Dictionary<string, object> AddSetting()
    {
        // Each integer id becomes its decimal string, so 2 becomes "2", and each value is a JSON
        // string. The empty maps serialize to {}, while ids 13, 14 and 15 carry the view, dialog
        // and reward options.
        Dictionary<string, object> settingMap = new Dictionary<string, object>();
        
        var firm2Setting = new Dictionary<string, object>();
        settingMap.Add(2 + "", Json.Serialize(firm2Setting));

        var firm6Setting = new Dictionary<string, object>();
        settingMap.Add(6 + "", Json.Serialize(firm6Setting));

        var firm5Setting = new Dictionary<string, object>();
        settingMap.Add(5 + "", Json.Serialize(firm5Setting));

        var firm4Setting = new Dictionary<string, object>();
        settingMap.Add(4 + "", Json.Serialize(firm4Setting));

        var firm3Setting = new Dictionary<string, object>();
        settingMap.Add(3 + "", Json.Serialize(firm3Setting));

        var firm7Setting = new Dictionary<string, object>();
        settingMap.Add(7 + "", Json.Serialize(firm7Setting));

        var firm9Setting = new Dictionary<string, object>();
        settingMap.Add(9 + "", Json.Serialize(firm9Setting));

        var firm10Setting = new Dictionary<string, object>();
        settingMap.Add(10 + "", Json.Serialize(firm10Setting));

        var firm11Setting = new Dictionary<string, object>();
        settingMap.Add(11 + "", Json.Serialize(firm11Setting));

        var firm12Setting = new Dictionary<string, object>();
        settingMap.Add(12 + "", Json.Serialize(firm12Setting));

        // 界面控制
        Dictionary<string, object> VCSetting = new Dictionary<string, object>();
        VCSetting.Add("orientation", 1);
        VCSetting.Add("isSoundEnable", true);
        VCSetting.Add("isBackButtonImmediatelyEnable", false);
        settingMap.Add(13 + "", Json.Serialize(VCSetting));

        Dictionary<string, object> dialogSetting = new Dictionary<string, object>();
        dialogSetting.Add("enableConfirmationDialog", false);
        dialogSetting.Add("enableResultsDialog", false);
        settingMap.Add(14 + "", Json.Serialize(dialogSetting));

        Dictionary<string, object> rewardSetting = new Dictionary<string, object>();
        rewardSetting.Add("requirePermission", true);
        rewardSetting.Add("orientation", 1);
        rewardSetting.Add("supportDeepLink", true);
        rewardSetting.Add("rewardName", "金币");
        rewardSetting.Add("rewardCount", 1);
        settingMap.Add(15 + "", Json.Serialize(rewardSetting));

        return settingMap;
    }


    /// <summary>
    /// 激励视频相关方法
    /// 1.加载
    /// 2.展示
    /// 3.是否准备就绪
    /// </summary>
    public void LoadVideo()
    {

        // The listener and the extra settings are attached only on the first call. Later reloads
        // just request a new video for the same placement.
        if (_rewardedVideoListener == null)
        {
            _rewardedVideoListener = new RewardedVideokListener(this);
            Debug.Log("[Ad.RV] Developer init video....unitId:" + mPlacementId_rewardVideo_all);
            ATRewardedVideo.Instance.setListener(_rewardedVideoListener);
            ATRewardedVideo.Instance.addsetting(mPlacementId_rewardVideo_all, AddSetting());
        }

        // The same fixed local properties go with every video request.
        var mLocalProperty = new Dictionary<string, string>();
        mLocalProperty["age"] = "22";
        mLocalProperty["sex"] = "lady";
        mLocalProperty["rv"] = "1";
        Debug.LogFormat("[Ad.RV] LoadVideo.");
        //加载视频
        ATRewardedVideo.Instance.loadVideoAd(mPlacementId_rewardVideo_all, mLocalProperty);
        // Recorded even if the load later fails, so a failed load still postpones reloads by the
        // 30 second window.
        _loadRewardVideoTime = Time.time;
    }

    /// <summary>
    /// Example: a load at t=10 and a failed show at t=35 give 25 seconds, which is not over 30, so
    /// nothing happens. A failed show at t=45 gives 35 seconds and requests a new video.
    /// </summary>
    private void ReloadVideoIfNecessary()
    {
        if (IsVideoReady())
        {
            return;
        }

        var now = Time.time;
        if (now - _loadRewardVideoTime > _checkReloadRewardVideoTime)
        {
            LoadVideo();
        }
    }

    /// <summary>
    /// The context is recorded before the platform check, so even the off-Android reward uses it.
    /// With no ready video this may start a load and then returns. The video is not shown when that
    /// load finishes; the caller must call ShowVideo again.
    /// </summary>
    public void ShowVideo(EventSource adsEventSource, GameObject gameObject, string funcName)
    {
        AddAdContext(adsEventSource, AdsShowType.RewardedVideo, gameObject, funcName);
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            if (!IsVideoReady())
            {
                ReloadVideoIfNecessary();
                return;
            }

            Debug.Log("[Ad.RV] Developer show video....");

            //展示视频
            ATRewardedVideo.Instance.showAd(mPlacementId_rewardVideo_all);
            return;
        }

        // Off Android the reward is granted at once: the callback runs and Rewarded is dispatched
        // without any ad.
        OnAdReward(AdsShowType.RewardedVideo);
    }


    /// <summary>
    /// Asks the SDK each time and logs the answer. No readiness state is cached here.
    /// </summary>
    public bool IsVideoReady()
    {
        var ready=ATRewardedVideo.Instance.hasAdReady(mPlacementId_rewardVideo_all);
        Debug.LogFormat("[Ad.RV] IsVideoReady ....{0}",ready);
        return ready;
    }


    /// <summary>
    /// 插页广告
    /// </summary>
    public void LoadInterstitialAd(string unityid)
    {
        
        // The listener is registered once. The unit id comes from the caller, so the same listener
        // serves both interstitial placements.
        if (_interstitialAdListener == null)
        {
            _interstitialAdListener = new InterstitialAdListener(this); 
            //设置插屏广告监听回调
            
            ATInterstitialAd.Instance.setListener(_interstitialAdListener);
        }

        var mLocalProperty = new Dictionary<string, string>();
        mLocalProperty["age"] = "22";
        mLocalProperty["sex"] = "lady";
        mLocalProperty["interstitial"] = "3";
        Debug.LogFormat("[Ad.IA] loadInterstitialAd.");
        //加载插屏广告 
        ATInterstitialAd.Instance.loadInterstitialAd(unityid, mLocalProperty);
    }

    /// <summary>
    /// gameObject and funcName are optional. Without both, only the Rewarded dispatch happens when
    /// the interstitial closes.
    /// </summary>
    public void ShowInterstitialAd(EventSource adsEventSource,bool isImage = false,GameObject gameObject = null, string funcName = null)
    {
        AddAdContext(adsEventSource, AdsShowType.InterstitialAd, gameObject, funcName);
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            Debug.LogFormat("[Ad.IA] showInterstitialAd.");
            // Cleared first, so a stale request from an earlier call cannot trigger a show.
            isShowInterstitial = false;
            string placementId = "";
            if (isImage)
            {
                placementId = mPlacementId_interstitial_image;
            }
            else
            {
                placementId = mPlacementId_interstitial_all;
            }

            // Example: after Init, curInterstitial holds the image placement. A call with isImage
            // false therefore switches to the other id, loads it and returns, and
            // onInterstitialAdLoad shows it when it arrives.
            if(curInterstitial != placementId)
            {
                curInterstitial = placementId;
                isShowInterstitial = true;
                LoadInterstitialAd(curInterstitial);
                return;
            }

            // When the SDK reports the current placement ready it shows at once. Otherwise it
            // loads with the flag set, so the ad appears as soon as the load succeeds.
            if(ATInterstitialAd.Instance.hasInterstitialAdReady(curInterstitial) == true)
            {
                //展示插屏广告
                ATInterstitialAd.Instance.showInterstitialAd(curInterstitial);
            }
            else
            {
                isShowInterstitial = true;
                LoadInterstitialAd(curInterstitial);
            }
            return;
        }
        // Off Android the interstitial reward path runs immediately, just as closing a real ad
        // would.
        OnAdReward(AdsShowType.InterstitialAd);
    }


    /// <summary>
    /// 原生广告
    /// 1.加载
    /// 2.展示
    /// 3.移除
    /// 4.状态是否准备就绪
    /// </summary>



    public void LoadNativeAd()
    {
        // The listener is registered on the first call. Every call sets the local extras and
        // requests a new native ad for the fixed placement.
        Debug.Log("[Ad.NAD] Developer load native, unit id = " + mPlacementId_native_all);
        if (_nativeAdListener == null)
        {
            _nativeAdListener = new NativeAdListener(this);
            ATNativeAd.Instance.setListener(_nativeAdListener);
        }

        //point id必须存在
        Dictionary<string, string> local = new Dictionary<string, string>();
        // The local extras are attached to the placement before each load request. Their keys and
        // values are passed as they stand.
        local.Add("gdtadtype","3");
        local.Add("gdtad_width","-1");
        local.Add("gdtad_height","-1");
        local.Add("tt_image_wdith","690");
        local.Add("tt_image_height","388");
        ATNativeAd.Instance.setLocalExtra(mPlacementId_native_all,local);
        
        
        var mLocalProperty = new Dictionary<string, string>();
        mLocalProperty["age"] = "22";
        mLocalProperty["sex"] = "lady";
        mLocalProperty["native"] = "0";
        ATNativeAd.Instance.loadNativeAd(mPlacementId_native_all, mLocalProperty);
    }

    /// <summary>
    /// Records the context, then renders only if an ad is already loaded. Otherwise it starts a
    /// load, and nothing renders when that load finishes until this method is called again.
    /// </summary>
    public void ShowNativeAd(EventSource adsEventSource)
    {
        AddAdContext(adsEventSource, AdsShowType.NativeAd, null, null);
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            if (ATNativeAd.Instance.hasAdReady(mPlacementId_native_all))
            {
                Debug.Log("Developer renderAdToScene--->");
                ShowATNativeAdView();
            }
            else
            {
                LoadNativeAd();
            }
        }
    }

    /// <summary>
    /// Records no AdContext. Calling it directly leaves callbacks tied to whatever native context
    /// came before.
    /// </summary>
    public void ShowATNativeAdView(int rootbasex = 67, int rootbasey = 716)
    {
        
        Debug.Log("[Ad.NAD] Developer show native....");

        ATNativeConfig nativeConfig = new ATNativeConfig();
		string bgColor = "#ffffff";
        string textColor = "#000000";
        
        // Example with scaleFactor 1 on a 1080 by 1920 screen: width 675, height 523, and x =
        // (1080 - 675) / 2 = 202.5, truncated to 202. For y, height/2 uses integer division (261),
        // giving 960 + 130.5 - 261 = 829.5, truncated to 829. The box is centred horizontally.
        int width = (int)(675 * ScreenManager.Instance.scaleFactor);
        int height = (int)(523 * ScreenManager.Instance.scaleFactor);
        float x = (1.0f - width/(float)Screen.width) *Screen.width/ 2.0f;
        float y = -(-(float)Screen.height / 2.0f - 130.5f *  ScreenManager.Instance.scaleFactor + height/2 );

        // The computed position always replaces both parameters, so their default values never
        // take effect.
        rootbasex = (int)x;
        rootbasey = (int)y;
        int rootMainScreenX = rootbasex;
        int rootMainScreenY = rootbasey;
        nativeConfig.parentProperty = new ATNativeItemProperty(rootMainScreenX, rootMainScreenY, width, height, bgColor, textColor, 17, true);
        
        int adLogoX = 0;
        int adLogoY = 0;
        int adLogoW = 90;
        int adLogoH = 60;
        int adLogoFontSize = 17;

        // The child element boxes use fixed values that do not scale with scaleFactor, unlike the
        // parent box.
        nativeConfig.adLogoProperty = new ATNativeItemProperty(adLogoX, adLogoY, adLogoW, adLogoH, bgColor, textColor, adLogoFontSize, true);

        
       int appIconX = 10;
       int appIconY = 10;
       int appIconW = 180;
       int appIconH = 150;
       int appIconFontSize = 17;

        nativeConfig.appIconProperty = new ATNativeItemProperty(appIconX, appIconY, appIconW, appIconH, bgColor, textColor, appIconFontSize, true);


        int ctaX = 10;
        int ctaY = 10;
        int ctaW = 600;
        int ctaH = 100;
        int ctaFontSize = 17;

        nativeConfig.ctaButtonProperty = new ATNativeItemProperty(ctaX, ctaY, ctaW, ctaH, "#ff21bcab", "#ffffff", ctaFontSize, true);


        int descX = 180;
        int descY = 10;
        int descW = 700;
        int descH = 140;
        int descFontSize = 10;

        nativeConfig.descProperty = new ATNativeItemProperty(descX, descY, descW, descH, bgColor, "#777777", descFontSize, true);


        int mainX = 0;
        int mainY = 5;
        
        // The main image is 6 wider and 6 shorter than the parent box, and sits 5 below its top.
        int mainW = width + 6;
        int mainH = height - 6;
        
        nativeConfig.mainImageProperty = new ATNativeItemProperty(mainX, mainY, mainW, mainH, bgColor, textColor, 17, true);

        int titleX = 0;
        int titleY = 300;
        int titleW = 180;
        int titleH = 150;
        int titleFontSize = 12;


        nativeConfig.titleProperty = new ATNativeItemProperty(titleX, titleY, titleW, titleH, bgColor, textColor, titleFontSize, true);

        var nativeAdView = new ATNativeAdView(nativeConfig);
        // Stored on ATManager so CleanNativeAdView can pass the same view object back to the SDK.
        ATManager.anyThinkNativeAdView = nativeAdView;
        // 渲染原生广告
        ATNativeAd.Instance.renderAdToScene(mPlacementId_native_all, nativeAdView);
    }
    

    /// <summary>
    /// 清楚原生广告
    /// </summary>
    public void CleanNativeAdView()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("[Ad.NAD] CleanNativeAdView.");
            // Uses the view saved by the last ShowATNativeAdView, which is the one currently on
            // screen.
            ATNativeAd.Instance.cleanAdView(mPlacementId_native_all, ATManager.anyThinkNativeAdView);
        }
    }

    // 状态是否准备就绪
    public bool IsNativeAdReady()
    {
        // Like IsVideoReady, this queries the SDK each time and only logs the answer.
        var ready=ATNativeAd.Instance.hasAdReady(mPlacementId_native_all);
        Debug.LogFormat("[Ad.NAD] IsNativeAdReady:{0}", ready);
        return ready;
    }

    /// <summary>
    /// banner广告相关方法
    /// </summary>
    /// 
    public void loadBannerAd()
    {
        // Any current banner is removed before every load, so a reload always replaces it rather
        // than stacking a second one.
        removeBannerAd();

        
        if (bannerCallback == null)
        {
            bannerCallback = new BannerCallback(this);
            //设置Banner回调监听
            ATBannerAd.Instance.setListener(bannerCallback);
        }
        
        var mLocalProperty = new Dictionary<string, object>();
        mLocalProperty["age"] = "22";
        mLocalProperty["sex"] = "lady";
        mLocalProperty["banner"] = "2";
        // Requests a banner as wide as the screen and 180 tall.
        var bannerSize = new ATSize(Screen.width, 180, true);
        mLocalProperty.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraBannerAdSizeStruct, bannerSize);
        //加载Banner广告
        ATBannerAd.Instance.loadBannerAd(mPlacementId_banner_all, mLocalProperty);
    }



    /// <summary>
    /// 展示banner广告
    /// </summary>
    public void showBannerAd()
    {
        // Places the 180-tall banner on the bottom edge. On a 1920-tall screen the top edge is at
        // 1740.
        var rect = new ATRect(0, (Screen.height - 180), Screen.width, 180, true);
        //展示Banner广告
        ATBannerAd.Instance.showBannerAd(mPlacementId_banner_all,rect);
    }

    /// <summary>
    /// 移除banner广告
    /// </summary>
    public void removeBannerAd()
    {
        //移除Banner广告
		ATBannerAd.Instance.cleanBannerAd(mPlacementId_banner_all); 
    }
 
    /// <summary>
    /// banner广告 隐藏跟显示
    /// </summary>
    /// 

    public void hideBannerAd()
    {
        // Runs only on Android and iPhone. Everywhere else the call does nothing.
        if (UnityEngine.Application.platform == RuntimePlatform.Android ||
            UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //隐藏Banner广告
            ATBannerAd.Instance.hideBannerAd(mPlacementId_banner_all);
        }
    }

    public void reshowBannerAd()
    {
        // Brings back a banner hidden by hideBannerAd without loading a new one, again only on
        // Android and iPhone.
        if (UnityEngine.Application.platform == RuntimePlatform.Android ||
            UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //显示Banner广告
            ATBannerAd.Instance.showBannerAd(mPlacementId_banner_all);
        }
    }

    /// <summary>
    /// 广告回调
    /// </summary>
    /// <param name="adsEventSource"></param>
    /// <param name="showType"></param>
    /// <param name="mGameObject"></param>
    /// <param name="funcName"></param>
    /// <returns></returns>
    private AdContext AddAdContext(object adsEventSource, AdsShowType showType,
        GameObject mGameObject, string funcName)
    {
        // Captures the GameObject and method name when the ad is requested; SendMessage runs
        // later, on reward. Unity's null check is also true for a destroyed GameObject, so a
        // receiver destroyed in the meantime is skipped.
        Action action = () =>
        {
            if (mGameObject != null && funcName != null)
            {
                mGameObject.SendMessage(funcName);
            }
        };
        var adContext = new AdContext(adsEventSource, showType, action);
        // Overwrites any earlier context of the same kind, so callbacks for an older ad of that
        // kind now count against the new request.
        _adContextMap[showType] = adContext;
        return adContext;
    }

    /// <summary>
    /// Returns null for an ad kind that has had no Show call yet, and every handler then does
    /// nothing.
    /// </summary>
    private AdContext GetAdContext(AdsShowType showType)
    {
        if (_adContextMap.ContainsKey(showType))
        {
            return _adContextMap[showType];
        }

        return null;
    }

    // 广告展示
    private void OnAdShown(AdsShowType showType)
    {
        // No counter is used here, so every impression or video start dispatches Shown again.
        var context = GetAdContext(showType);
        if (context != null && context.AdsEventSource != null)
        {
            StrangeIocUtils.GetContextDispatcher().Dispatch("Ads_CommonEvent",
                new AdsEvent(context.AdsEventSource, context.ShowType, AdsActionType.Shown, null));
        }
    }

    /// <summary>
    /// Example: a rewarded video reports onReward twice. The first call sees RewardTimes 0, runs
    /// the callback, dispatches Rewarded and sets the counter to 1. The second only raises it to 2.
    /// </summary>
    private void OnAdReward(AdsShowType showType)
    {
        var context = GetAdContext(showType);
        if (context != null)
        {
            if (context.RewardTimes == 0)
            {
                if (context.Callback != null)
                {
                    context.Callback();
                }
                StrangeIocUtils.GetContextDispatcher().Dispatch("Ads_CommonEvent",
                                new AdsEvent(context.AdsEventSource, context.ShowType, AdsActionType.Rewarded, null));
            }
            context.RewardTimes++;
        }
    }

    /// <summary>
    /// Only the first click per context is dispatched. Later clicks, such as repeated banner
    /// clicks, only raise ClickTimes.
    /// </summary>
    private void OnAdClicked(AdsShowType showType)
    {
        var context = GetAdContext(showType);
        if (context != null)
        {
            if (context.ClickTimes == 0)
            {
                StrangeIocUtils.GetContextDispatcher().Dispatch("Ads_CommonEvent",
                        new AdsEvent(context.AdsEventSource, context.ShowType, AdsActionType.Clicked, null));
            }

            context.ClickTimes++;
        }
    }

    /// <summary>
    /// Only the first close per context is dispatched. A new Show call resets this by replacing the
    /// context.
    /// </summary>
    private void OnAdClosed(AdsShowType showType)
    {
        var context = GetAdContext(showType);
        if (context != null)
        {
            if (context.CloseTimes == 0)
            {
                StrangeIocUtils.GetContextDispatcher().Dispatch("Ads_CommonEvent",
                        new AdsEvent(context.AdsEventSource, context.ShowType, AdsActionType.Closed, null));
            }

            context.CloseTimes++;
        }
    }

    
}
