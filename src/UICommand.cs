/*
 * Long-lived strange command that wires UI and red-packet events to handlers. Execute retains the
 * command so it outlives its own call, then registers one listener per key. Request keys go to the
 * injected Ball2kMessageSender, and reply keys update the injected Model and dispatch menu or
 * screen events. The red-gift flow keeps state in the model between calls: a receive-info reply
 * stores a token and may set redGiftState, and a later open request picks its token by that state.
 * UICommandData and UIName carry which screen to show and whether to show it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.dispatcher.eventdispatcher.api;


public class UICommand : EventCommand
{

    [Inject]
    public Model model { get; set; }

    [Inject]
    public Ball2kMessageSender MessageSender { get; set; }

    public override void Execute()
    {

        // Retain keeps the command from being released when Execute returns, since it must stay
        // alive to serve the listeners added below.
        this.Retain();
        Debug.Log("UI控制器");
        dispatcher.AddListener(Application.UIController_ToOtherScreen, UIController_ToOtherScreen);
        dispatcher.AddListener(Application.UIController_MenuTipsUIShow, UIController_MenuTipsUIShow);

        dispatcher.AddListener(Application.UIController_GetRedGiftReceiveInfo, GetRedGiftReceiveInfo);
        dispatcher.AddListener(Application.UIController_BackRedGiftReceiveInfo, BackRedGiftReceiveInfo);
        dispatcher.AddListener(Application.UIController_Send_redPacket_openRedPacket, OpenRedGiftSend);
        dispatcher.AddListener(Application.UIController_Back_redPacket_openRedPacket, OpenRedGiftBack);
        dispatcher.AddListener(Application.UIController_Send_RedPacketGetWallet, Send_RedPacketGetWallet);
        dispatcher.AddListener(Application.UIController_Back_RedPacketGetWallet, Back_RedPacketGetWallet);

        dispatcher.AddListener(Application.UIController_Cash_SendUserInfo, Cash_SendUserInfo);
        dispatcher.AddListener(Application.UIController_Cash_GetMoneyBack, Cash_BackUserInfo);
        dispatcher.AddListener(Application.UIController_Cash_GetCashHistory, GetCashHistory);
        dispatcher.AddListener(Application.UIController_Cash_GetCashHistory_Back, GetCashHistory_Back);

        dispatcher.AddListener(Application.UIController_VersionController, VersionController);
    }


    private void UIController_ToOtherScreen(IEvent evt)
    {//显示已经关闭的UI
        View View;
        // The view is looked up by its UIName id, and the event data must be a UICommandData.
        model.UI_View_Dic.TryGetValue((evt.data as UICommandData).UIname, out View);
        View.ShowVisible((evt.data as UICommandData).IsShow);

        // The first time any screen other than RedGiftAdUI is shown, the tips UI is shown; the
        // model flag keeps this from happening again.
        if ((evt.data as UICommandData).UIname != UIName.RedGiftAdUI && (evt.data as UICommandData).IsShow && !model.isShowMenuTipsUI)
        {
            model.isShowMenuTipsUI = true;
            dispatcher.Dispatch(Application.UIController_MenuTipsUIShow, true);
        }

        // Shop, turn and game-over screens hide the banner ad on both show and hide requests,
        // since IsShow is not checked here.
        if ((evt.data as UICommandData).UIname == UIName.ShopUI
            || (evt.data as UICommandData).UIname == UIName.TurnUI
            || (evt.data as UICommandData).UIname == UIName.OverUI)
		{
            ToponAdManager.Instance.hideBannerAd();
        }
    }


    //提示UI的显示与隐藏
    private void UIController_MenuTipsUIShow(IEvent evt)
    {
        dispatcher.Dispatch(Application.Menu_ShowTipsUI, evt.data);
    }

    private void GetRedGiftReceiveInfo(IEvent evt)
    {
        // The event data must be an int; it is sent with the model's batter count for the
        // remove-ball gift.
        MessageSender.GetRedGiftReceiveInfo((int)evt.data, model.redGift_RemoveBall_OnBatterNum);
    }

    private void BackRedGiftReceiveInfo(IEvent evt)
    {
        ScRedPacketGetRedPacketState Sc = (ScRedPacketGetRedPacketState)evt.data;
        // Only remove-ball and stay-time replies are handled; replies of any other packet type are
        // ignored.
        if (Sc.redPacketType == RedGiftState.RemoveBall)
        {
            // A claimable remove-ball gift stores its token, sets redGiftState so that
            // OpenRedGiftSend uses this token, opens the gift screen in open state and clears the
            // batter count.
            if (Sc.stateCode == 0)
            {//可以领取
                model.redGiftToke_RemoveBall = Sc.redPacketToken;
                model.redGiftState = RedGiftState.RemoveBall;
                model.redGiftUI_OpenState = RedGiftState.OpenState;
                dispatcher.Dispatch(Application.Menu_MoveToOtherScreen, new UICommandData(UIName.RedGiftAdUI, true));
                dispatcher.Dispatch(Application.MainGame_ClearBatterNum);
            }
            else
            {
                // A failed check clears the token but leaves redGiftState and the screen as they
                // were.
                model.redGiftToke_RemoveBall = "";
            }
        }
        else if (Sc.redPacketType == RedGiftState.StayTime)
        {
            // The stay-time branch only stores or clears the token and notifies the menu in both
            // cases; redGiftState is not changed here.
            if (Sc.stateCode == 0)
            {//可以领取
                model.redGiftToke_StayTime = Sc.redPacketToken;
                dispatcher.Dispatch(Application.Menu_RedGiftReceiveInfoBack);
            }
            else
            {
                model.redGiftToke_StayTime = "";
                dispatcher.Dispatch(Application.Menu_RedGiftReceiveInfoBack);
            }
        }
    }



    //打开红包界面网络请求
    private void OpenRedGiftSend(IEvent e)
    {
        // The token comes from whichever gift kind redGiftState names. The flag is 1 only when the
        // data is the int 1, and null or any other int sends 0. For any other state nothing is
        // sent.
        if (model.redGiftState == RedGiftState.RemoveBall)
        {
            if (e.data != null && (int)e.data == 1)
            {
                MessageSender.SengRedPacket_openRedPacket(model.redGiftToke_RemoveBall, 1);
            }
            else
            {
                MessageSender.SengRedPacket_openRedPacket(model.redGiftToke_RemoveBall, 0);
            }
        }
        else if (model.redGiftState == RedGiftState.StayTime)
        {
            if (e.data != null && (int)e.data == 1)
            {
                MessageSender.SengRedPacket_openRedPacket(model.redGiftToke_StayTime, 1);
            }
            else
            {
                MessageSender.SengRedPacket_openRedPacket(model.redGiftToke_StayTime, 0);
            }

        }
    }

    private void OpenRedGiftBack(IEvent e)
    {
        ScRedPacket_openRedPacket cashInfo = (ScRedPacket_openRedPacket)e.data;

        model.cashInfo = cashInfo;

        // A reply with giveUpFlag 1 is stored but neither reopens the screen nor changes the
        // balance.
        if (cashInfo.giveUpFlag != 1)
        {
            model.redGiftUI_OpenState = RedGiftState.GetState;
            dispatcher.Dispatch(Application.Menu_MoveToOtherScreen, new UICommandData(UIName.RedGiftAdUI, true));

            // Only the balance is copied into the stored wallet; its other fields keep their
            // values.
            model.wallet.wallet.balance = cashInfo.wallet.balance;
            dispatcher.Dispatch(Application.Menu_ResetMoneyText);
        }
    }

    /// <summary>
    /// Registered without a parameter, so the no-argument callback form is used and any event data
    /// is ignored.
    /// </summary>
    private void Send_RedPacketGetWallet()
    {
        MessageSender.CsRedPacketGetWallet();
    }
    private void Back_RedPacketGetWallet(IEvent e)
    {
        ScRedPacketGetWallet sc = (ScRedPacketGetWallet)e.data;
        model.wallet = sc;
        // The first wallet reply while isCanFirstGetWalletInfo is set only refreshes the money
        // text; every later reply opens the cash screen.
        if (model.isCanFirstGetWalletInfo)
        {
            model.isCanFirstGetWalletInfo = false;
            dispatcher.Dispatch(Application.Menu_ResetMoneyText);
        }
        else
        {
            dispatcher.Dispatch(Application.Menu_MoveToOtherScreen, new UICommandData(UIName.CashUI, true));
        }
    }

    //提现界面发送提现网络请求
    private void Cash_SendUserInfo(IEvent e)
    {
        // The as cast gives null if the data is not a CsRedPacketWithdraw.
        MessageSender.Cs_redPacket_withdraw(e.data as CsRedPacketWithdraw);
    }

    private void Cash_BackUserInfo(IEvent e)
    {
        ScRedPacketWithdraw sc = (ScRedPacketWithdraw)e.data;
        // Replaces the whole inner wallet, then passes the withdrawal order on to the cash screen.
        model.wallet.wallet = sc.wallet;
        dispatcher.Dispatch(Application.Menu_ResetMoneyText);
        dispatcher.Dispatch(Application.UIController_Cash_GetMoneyBackSuccToCashUI, sc.withdrawalOrder);
    }


    //获取提款历史
    private void GetCashHistory()
    {
        MessageSender.CsGetCashHistory();
    }

    private void GetCashHistory_Back(IEvent e)
    {
        ScWithdrawalOrdersHistory sc = (ScWithdrawalOrdersHistory)e.data;
        dispatcher.Dispatch(Application.UIController_Cash_GetCashHistoryBack_ToView, sc);
    }

    private void VersionController(IEvent e)
    {
        ScSystem_VersionController sc = (ScSystem_VersionController)e.data;
        Debug.LogFormat("[NetMessage] 版本控制返回 {0}", sc);
        // Only this exact option id and value turn on the iOS red gift flag; other replies are
        // logged and ignored.
        if (sc.optionId == "1501" && sc.value == "1") 
        {
            GameSignalManager.getInstance().isIosShowRedGift = true;
            dispatcher.Dispatch(Application.Menu_Open_IosRedGift);
        }
    }
}


/// <summary>
/// With the two-argument constructor, UIState stays 0.
/// </summary>
public class UICommandData
{
    public int UIname;
    public bool IsShow;
    public int UIState;
    public UICommandData(int uiName, bool isShow)
    {
        this.UIname = uiName;
        this.IsShow = isShow;
    }

    public UICommandData(int uiName, bool isShow, int uiState)
    {
        this.UIname = uiName;
        this.IsShow = isShow;
        this.UIState = uiState;
    }
}




/// <summary>
/// Integer screen ids, used as keys in model.UI_View_Dic and compared by value in UICommand.
/// </summary>
public class UIName
{
    public static int MenuUI = 1;
    public static int OverUI = 2;
    public static int GlobalUI = 3;
    public static int ShopUI = 4;
    public static int TurnUI = 5;
    public static int RedGiftAdUI = 6;
    public static int CashUI = 7;
    public static int LevleUPUI = 8;
    public static int FullLevelMoneyUI = 9;
    public static int TipsUI = 10;
    public static int KeyBoxUI = 11;
}
