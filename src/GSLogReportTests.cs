/*
 * Fires a fixed sequence of six Ads_CommonEvent dispatches on the context dispatcher. Each one
 * carries an AdsEvent, so anything listening for ad events can be exercised without showing a real
 * ad.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;

public class GSLogReportTests
{
    [Inject(ContextKeys.CONTEXT_DISPATCHER)]
    public IEventDispatcher ContextDispatcher { get; set; }
    
    public void TestAds()
    {
        
        // Interstitial from TurningDraw: shown, then clicked.
        ContextDispatcher.Dispatch("Ads_CommonEvent", new AdsEvent(EventSource.TurningDraw, AdsShowType.InterstitialAd, AdsActionType.Shown));
        ContextDispatcher.Dispatch("Ads_CommonEvent", new AdsEvent(EventSource.TurningDraw, AdsShowType.InterstitialAd, AdsActionType.Clicked));
        
        // Rewarded video from MissionClearBall goes through shown, clicked, rewarded and closed,
        // in that order, as one full viewing.
        ContextDispatcher.Dispatch("Ads_CommonEvent", new AdsEvent(EventSource.MissionClearBall, AdsShowType.RewardedVideo, AdsActionType.Shown));
        ContextDispatcher.Dispatch("Ads_CommonEvent", new AdsEvent(EventSource.MissionClearBall, AdsShowType.RewardedVideo, AdsActionType.Clicked));
        ContextDispatcher.Dispatch("Ads_CommonEvent", new AdsEvent(EventSource.MissionClearBall, AdsShowType.RewardedVideo, AdsActionType.Rewarded));
        ContextDispatcher.Dispatch("Ads_CommonEvent", new AdsEvent(EventSource.MissionClearBall, AdsShowType.RewardedVideo, AdsActionType.Closed));
    }
}
