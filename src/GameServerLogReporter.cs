/*
 * Listens on the context dispatcher for player level, mission and ad events, and forwards each one
 * as a client report through the injected sender, tagged with a GameServerLogKeys value.
 * Initialize subscribes through ContextDispatcher, so it relies on PostConstruct running after
 * injection. Every ad event yields a detail report, and rewarded or shown actions also yield a
 * completion report and a TalkingData event.
 */
using System;
using System.Linq;
/// <summary>
/// Report type strings passed as the first argument of every SendSystemClientReport call below.
/// </summary>
public class GameServerLogKeys
{
    public static readonly string PlayerLevel = "PlayerLevel";
    public static readonly string PlayerMission = "PlayerMission";
    public static readonly string AdsComp = "AdsComp";
    public static readonly string AdsDetail = "AdsDetail";

}

public class GameServerLogReporter
{

    [Inject]
    public Ball2kMessageSender MessageSender { get; set; }

    [Inject(strange.extensions.context.api.ContextKeys. CONTEXT_DISPATCHER)]
    public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher ContextDispatcher { get; set; }

    [PostConstruct]
    public void Initialize()
    {
        ContextDispatcher.AddListener("Player_PlayerLevelChanged", OnPlayerLevelChanged);
        ContextDispatcher.AddListener("Player_MissionLevelChanged", OnPlayerMissionChanged);
        ContextDispatcher.AddListener("Ads_CommonEvent", OnAdsCommonEvent);
    }

    private void OnPlayerLevelChanged(strange.extensions.dispatcher.eventdispatcher.api.IEvent e)
    {
        // The as cast gives null when the payload is not BaseInfo, and reading vo.Level then
        // throws.
        BaseInfo vo = e.data as BaseInfo;
        MessageSender.SendSystemClientReport(GameServerLogKeys.PlayerLevel, vo.Level);
    }

    private void OnPlayerMissionChanged(strange.extensions.dispatcher.eventdispatcher.api.IEvent e)
    {
        BaseInfo vo = e.data as BaseInfo;
        MessageSender.SendSystemClientReport(GameServerLogKeys.PlayerMission, vo.Mission);
    }

    /// <summary>
    /// Only these two action types reach the completion report.
    /// </summary>
    private AdsActionType[] _allowAdsActions = new AdsActionType[] { AdsActionType.Rewarded, AdsActionType.Shown };
    private void OnAdsCommonEvent(strange.extensions.dispatcher.eventdispatcher.api.IEvent e)
    {
        // A payload that is not an AdsEvent becomes null, which throws on the first member access
        // in ReportAdsComp.
        AdsEvent vo = e.data as AdsEvent;
        // Both reports run for every event, and ReportAdsComp runs first.
        ReportAdsComp(vo);
        ReportAdsDetail(vo);
    }

    private void ReportAdsComp(AdsEvent data)
    {
        if (_allowAdsActions.Contains(data.ActionType))
        {
            // For example, EventSource X with ActionType Rewarded gives "X_Rewarded", and that one
            // string goes to both the server and the analytics event.
            var field2 = string.Format("{0}_{1}",data.EventSource, data.ActionType);
            MessageSender.SendSystemClientReport(GameServerLogKeys.AdsComp, field2);
            //统计ads 2 incentive                
            TalkingData.Instance.Event("adEvent", GameServerLogKeys.AdsComp, field2);
        }
    }

    private void ReportAdsDetail(AdsEvent data)
    {
        // Sends the source, show type and action as separate fields, with no filtering on action
        // type.
        MessageSender.SendSystemClientReport(GameServerLogKeys.AdsDetail, data.EventSource, data.ShowType, data.ActionType);
           
    }
    
}
