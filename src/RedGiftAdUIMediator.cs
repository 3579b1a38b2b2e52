/*
 * Handles the red-packet ad popup: OnRegister initializes the view, stores it in model.UI_View_Dic
 * and maps the view's five events to handlers. Opening plays a rewarded video chosen by
 * model.redGiftState and, once it completes, hides the popup and dispatches the open-packet event.
 * Giving up hides the popup, may show an interstitial depending on a game option, dispatches the
 * same event with 1 and clears the stay-time token.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

public class RedGiftAdUIMediator : EventMediator
{
    [Inject]
    public RedGiftAdUIView view { get; set; }

    [Inject]
    public Model model { get; set; }

    public override void OnRegister()
    {
        view.Init();
        model.UI_View_Dic.Add(UIName.RedGiftAdUI, view);
        view.dispatcher.AddListener(RedGiftAdUIView.Event_OnClickCloseBtn, OnClickCloseBtn);
        view.dispatcher.AddListener(RedGiftAdUIView.Event_OnClickPlayOpenBtn, OnClickPlayOpenBtn);
        view.dispatcher.AddListener(RedGiftAdUIView.Event_CheckOpenState, CheckOpenState);
        view.dispatcher.AddListener(RedGiftAdUIView.Event_OnGiveUpBtn, OnGiveUpBtn);
        view.dispatcher.AddListener(RedGiftAdUIView.Event_CheckAgain, CheckAgain);

    }
    
    private void OnClickCloseBtn()
    {
        view.ShowVisible(false);
    }
    private void OnGiveUpBtn()
    {
        view.ShowVisible(false);
        // An option value above zero dispatches Clear_CreatBallNum and shows an interstitial; zero
        // or less skips both, and the open-packet event below is sent either way.
        if (GameDefManager.INSTANCE.GetGameOptionInt(GameDefManager.gameOptionEnum.GAMEOPT_RED_PACKET_BALL_CUT_END_SHOW_AD) > 0) {
            dispatcher.Dispatch("Clear_CreatBallNum");
            ToponAdManager.Instance.ShowInterstitialAd(EventSource.RedPacketClosePacket, true, null, null);
        }
        dispatcher.Dispatch("UIController_Send_redPacket_openRedPacket", 1);
        // Cleared before Menu_RedGiftReceiveInfoBack is dispatched, so listeners of that event see
        // the empty value.
        model.redGiftToke_StayTime = "";
        dispatcher.Dispatch("Menu_RedGiftReceiveInfoBack");
    }
    private void OnClickPlayOpenBtn()
    {
        // Only RemoveBall and StayTime start a video, each with its own event source; any other
        // state does nothing and the popup stays open.
        if (model.redGiftState == RedGiftState.RemoveBall)
        {
            ToponAdManager.Instance.ShowVideo(EventSource.RedPacketOpenCleanPacket, gameObject, "OpenPlayAdComplete");
            return;
        }
        if (model.redGiftState == RedGiftState.StayTime)
        {
            ToponAdManager.Instance.ShowVideo(EventSource.RedPacketOpenOnlinePacket, gameObject, "OpenPlayAdComplete");
        }
    }
    /// <summary>
    /// Named only by string in the video calls above, so the compiler does not check this name.
    /// </summary>
    private void OpenPlayAdComplete()
    {
        view.ShowVisible(false);
        dispatcher.Dispatch("UIController_Send_redPacket_openRedPacket");
    }

    //检查对应状态
    private void CheckOpenState()
    {
        view.ShowState(true, model);
    }
    private void CheckAgain()
    {
        dispatcher.Dispatch("Menu_CheckAgain_flyRedGift");//检查红包图标是否显示出来
    }
}
