/*
 * Drives the main menu screen. Registration subscribes to the view's button events and to app-wide
 * menu events, fills the view with score, best score, level and experience from the model, records
 * the view in the model's UI dictionary, dispatches a data request and starts the red-gift timer.
 * Each frame, Update moves the experience bar toward the model's experience ratio, rising in small
 * slow steps and falling in larger fast ones. Button handlers mostly dispatch screen-change or
 * command events. Red-gift availability is checked by a delayed request whose reply either shows
 * the button or schedules the next request.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuMediator : strange.extensions.mediation.impl.EventMediator
{
    [Inject]
    public MenuView view { get; set; }
    [Inject]
    public Model model { get; set; }
    [Inject]
    public GameOptions GameOptions { get; set; }

    public override void OnRegister()
    {
        // Before view.Init(), which dispatches these to set the prop badges.
        view.dispatcher.AddListener("Event_ResetBombData", ResetBombData);
        view.dispatcher.AddListener("Event_ResetRandomBallData", ResetRandomBallData);
        view.Init();
        view.UpdateCurScore(model.GetScore(""));//更新开始界面显示分数
        view.UpdateBestScore(model.GetHighestScore(""));//最高分数
        view.UpdateLevelShow(model.GetLevel(""));//更新等级

        // Gives the experience ratio: 30 of 120 exp is 0.25. Because both sides are floats, a zero
        // max yields Infinity or NaN instead of throwing.
        float curFillAmount = (float)model.GetCurExp("") / (float)model.curLevelMaxExp;
        Mathf.Clamp(curFillAmount, 0f, 1f);
        view.UpdateExpValue(curFillAmount);//更新经验条
        view.dispatcher.AddListener("Click_Start", OnViewClicked);//开始点击
        view.dispatcher.AddListener("Click_ShowOverUI", OnShowOverUIClicked);//结算界面UI切换点击
        view.dispatcher.AddListener("Click_SettingBtn", OnClickSettingBtn);
        view.dispatcher.AddListener("Click_ResetBtn", OnClickResetBtn);
        view.dispatcher.AddListener("Click_ShopBtn", OnClickShopBtn);
        view.dispatcher.AddListener("Event_Click_BombBtn", OnClickBombBtn);
        view.dispatcher.AddListener("Event_Click_RandomBallBtn", OnClickRandomBallBtn);
        view.dispatcher.AddListener("Event_Click_TurnBtn", OnClickTurnBtn);
        view.dispatcher.AddListener("Event_OnClickRedGiftAdBtn", OnClickRedGiftAdBtn);
        view.dispatcher.AddListener("Event_CheckRedGiftAdBtnShowTime", CheckRedGiftAdBtnShowTime);
        view.dispatcher.AddListener("Event_OnClickToCashUI", OnClickToCashUI);
        view.dispatcher.AddListener("Event_OnClickFullLevelIconBtn", OnClickFullLevelIconBtn);
        // These listeners sit on the mediator's context dispatcher and receive app-wide events
        // from commands and other mediators. The view.dispatcher listeners above carry only this
        // view's clicks.
        dispatcher.AddListener("Menu_UpdateLevelShow", UpdateLevelShow);//更新开始界面显示等级
        dispatcher.AddListener("Menu_UpdateCurScore", UpdateCurScore);//当局分数
        dispatcher.AddListener("Menu_UpdateBestScore", UpdateBestScore);//最高分数
        dispatcher.AddListener("Menu_ShowTipsUI", ShowTipsUI);//道具UI
        dispatcher.AddListener("Menu_ResetBombData", ResetBombData);//更新炸弹数量显示
        dispatcher.AddListener("Menu_ResetRandomBallData", ResetRandomBallData);//更新球数量显示
        dispatcher.AddListener("Menu_RedGiftReceiveInfoBack", MenuUI_RedGiftReceiveInfoBack);
        dispatcher.AddListener("Menu_ResetMoneyText", ResetMoneyText);
        dispatcher.AddListener("Menu_CheckAgain_flyRedGift", CheckRedGiftAdBtnShowTime);
        dispatcher.AddListener("Menu_ShowKeyBoxIcon", ShowKeyBoxIcon);//是否显示三消竖排宝箱的图标
        dispatcher.AddListener("Menu_FlyKeyBoxIcon", FlyKeyBoxIcon);//开始飞钥匙
        dispatcher.AddListener("Menu_Open_IosRedGift", Open_IosRedGift);
        // Other mediators look up views in this dictionary, as the level-up mediator does for the
        // red-gift panel.
        model.UI_View_Dic.Add(UIName.MenuUI, view);
        dispatcher.Dispatch("Meun_Command");//数据请求
        // Starts the first delayed red-gift request without waiting for an event.
        CheckRedGiftAdBtnShowTime();
    }

    /// <summary>
    /// Minimum seconds between upward steps. With a 0.02 step, filling from 0 to 1 takes 50 steps,
    /// at least about 2.5 seconds.
    /// </summary>
    float expUpdateAddTimer = 0.05f;//经验提升的间隔
    /// <summary>
    /// Downward steps move 0.05 after only 0.01 seconds, so a drop from 1 to 0 takes 20 steps, at
    /// least one frame each.
    /// </summary>
    float expUpdateSubTimer = 0.01f;//经验下降的间隔
    /// <summary>
    /// Time of the last step in either direction, shared by both branches.
    /// </summary>
    float expNowTimer;
    /// <summary>
    /// 更新经验数据
    /// </summary>
    private void Update()
    {
        // When the ratio equals the bar's fill, neither branch runs and the bar stays where it is.
        if ((float)model.GetCurExp("") / (float)model.curLevelMaxExp > view.GetExpBarFillAmount())
        {
            if (Time.time - expNowTimer > expUpdateAddTimer)
            {
                expNowTimer = Time.time;
                float curFillAmount = (float)model.GetCurExp("") / (float)model.curLevelMaxExp;
                Mathf.Clamp(curFillAmount, 0f, 1f);
                float newFillAmount = view.GetExpBarFillAmount() + 0.02f;
                // Caps the step at the target: with the bar at 0.24 and the target at 0.25, the
                // bar stops at 0.25 rather than 0.26.
                if (newFillAmount > curFillAmount)
                {
                    newFillAmount = curFillAmount;
                }
                view.UpdateExpValue(newFillAmount);
            }
        }
        else if ((float)model.GetCurExp("") / (float)model.curLevelMaxExp < view.GetExpBarFillAmount())
        {
            if (Time.time - expNowTimer > expUpdateSubTimer)
            {
                expNowTimer = Time.time;
                float curFillAmount = (float)model.GetCurExp("") / (float)model.curLevelMaxExp;
                Mathf.Clamp(curFillAmount, 0f, 1f);
                float newFillAmount = view.GetExpBarFillAmount() - 0.05f;
                // Floors the step at the target: with the bar at 0.05 and the target at 0.01, the
                // bar stops at 0.01 rather than 0.00.
                if (newFillAmount < curFillAmount)
                {
                    newFillAmount = curFillAmount;
                }
                view.UpdateExpValue(newFillAmount);
            }
        }
    }

    /// <summary>
    /// Detaches the app-wide listeners so that a removed mediator stops receiving menu events.
    /// </summary>
    public override void OnRemove()
    {
        view.dispatcher.RemoveListener("Click_Start", OnViewClicked);
        dispatcher.RemoveListener("Menu_UpdateLevelShow", UpdateLevelShow);
        dispatcher.RemoveListener("Menu_UpdateCurScore", UpdateCurScore);
        dispatcher.RemoveListener("Menu_UpdateBestScore", UpdateBestScore);
        dispatcher.RemoveListener("Menu_ShowTipsUI", ShowTipsUI);
        dispatcher.RemoveListener("Menu_ResetBombData", ResetBombData);
        dispatcher.RemoveListener("Menu_ResetRandomBallData", ResetRandomBallData);
        dispatcher.RemoveListener("Menu_RedGiftReceiveInfoBack", MenuUI_RedGiftReceiveInfoBack);
        dispatcher.RemoveListener("Menu_ResetMoneyText", ResetMoneyText);
        dispatcher.RemoveListener("Menu_CheckAgain_flyRedGift", CheckRedGiftAdBtnShowTime);
        dispatcher.RemoveListener("Menu_ShowKeyBoxIcon", ShowKeyBoxIcon);
        dispatcher.RemoveListener("Menu_FlyKeyBoxIcon", FlyKeyBoxIcon);
        dispatcher.RemoveListener("Menu_Open_IosRedGift", Open_IosRedGift);
        Debug.Log("Mediator OnRemove");
    }
    private void OnViewClicked()
    {
        Debug.Log("点下按钮，派发到command处理数据");
        dispatcher.Dispatch("Menu_StartGame", new MessageData(MessageType.SartGame));
    }

    private void OnShowOverUIClicked()
    {
        view.ShowVisible(false);
        model.isGameOverToOverUI = false;
        dispatcher.Dispatch("Menu_MoveToOtherScreen", new UICommandData(UIName.OverUI, true));
        Debug.Log("隐藏菜单UI，准备打开结束UI");
    }

    /// <summary>
    /// 更新等级数据输出点击开始
    /// </summary>
    /// <param name="evt"></param>
    private void UpdateLevelShow(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
    {
        // The event data must be a boxed int; any other payload throws InvalidCastException when
        // unboxed.
        view.UpdateLevelShow((int)evt.data);
    }
    private void OnClickSettingBtn()
    {
    }

    private void OnClickResetBtn()
    {
        dispatcher.Dispatch("MainGame_Reset", true);
    }

    private void OnClickShopBtn()
    {
        dispatcher.Dispatch("Menu_MoveToOtherScreen", new UICommandData(UIName.ShopUI, true));
    }

    /// <summary>
    /// 更新分数
    /// </summary>
    /// <param name="evt"></param>
    private void UpdateCurScore(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
    {
        // Same boxed-int payload rule as UpdateLevelShow.
        view.UpdateCurScore((int)evt.data);
    }

    private void UpdateBestScore(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
    {
        view.UpdateBestScore((int)evt.data);
    }

    private void OnClickBombBtn()
    {
        // With bombs in stock the click becomes a command. At zero, a rewarded video is shown with
        // this GameObject and the name OnGetBombComplete, so that method has no direct caller here
        // and must keep its name.
        if (model.GetPropBall_Bomb("") > 0)
            dispatcher.Dispatch("Menu_ClickBombBtn");
        else
            ToponAdManager.Instance.ShowVideo(EventSource.GetBombNum, this.gameObject, "OnGetBombComplete");
    }
    private void OnGetBombComplete()
    {
        // Grants the configured number of bombs, then refreshes the badge so the new count shows
        // at once.
        model.AddPropBall_Bomb(GameOptions.Ad_GetBombBallNum, "");
        ResetBombData();
    }

    private void OnClickRandomBallBtn()
    {
        // Same flow as the bomb button, using fuse props and OnGetRandomBallComplete by name.
        if (model.GetPropBall_Fuse("") > 0)
            dispatcher.Dispatch("Menu_ClickRandomBallBtn");
        else
            ToponAdManager.Instance.ShowVideo(EventSource.GetRandomBallNum, this.gameObject, "OnGetRandomBallComplete");
    }
    private void OnGetRandomBallComplete()
    {
        model.AddPropBall_Fuse(GameOptions.Ad_GetRandomBallNum, "");
        ResetRandomBallData();
    }

    private void OnClickTurnBtn()
    {
        dispatcher.Dispatch("Menu_MoveToOtherScreen", new UICommandData(UIName.TurnUI, true));
    }

    private void ShowTipsUI(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
    {
        view.ShowTipsUI((bool)evt.data);
        // When the tips panel closes, both prop badges are read again from the model.
        if (!(bool)evt.data)
        {
            ResetBombData();
            ResetRandomBallData();
        }
    }

    /// <summary>
    /// 更新炸弹数量
    /// </summary>
    private void ResetBombData()
    {
        view.ResetBombData(model.GetPropBall_Bomb(""));
    }

    /// <summary>
    /// 更新球数量
    /// </summary>
    private void ResetRandomBallData()
    {
        view.ResetRandomBallData(model.GetPropBall_Fuse(""));
    }

    private void OnClickRedGiftAdBtn()
    {
        // Both red-gift states are set before the screen switch, so the state is already in the
        // model when the gift screen opens.
        model.redGiftState = RedGiftState.StayTime;
        model.redGiftUI_OpenState = RedGiftState.OpenState;
        dispatcher.Dispatch("Menu_MoveToOtherScreen", new UICommandData(UIName.RedGiftAdUI, true));
    }

    bool isNewTime = false;
    /// <summary>
    /// 检查红包显示时间
    /// </summary>
    private void CheckRedGiftAdBtnShowTime()
    {
        Debug.Log("__Send request message in 45 seconds red packet message__");
        // CancelInvoke with no arguments cancels every pending Invoke on this behaviour. Repeated
        // calls therefore restart the 60-second wait instead of stacking requests. isNewTime is
        // cleared after one use.
        CancelInvoke();
        if (isNewTime)
        {
            Invoke("ShowRedGiftAdBtn", 60f);
            isNewTime = false;
        }
        else
        {
            Invoke("ShowRedGiftAdBtn", 60f);
        }
    }

    void ShowRedGiftAdBtn()
    {
        // Called by name through Invoke, so renaming it breaks the delayed request.
        dispatcher.Dispatch("UIController_GetRedGiftReceiveInfo", RedGiftState.StayTime);
    }

    private void MenuUI_RedGiftReceiveInfoBack(strange.extensions.dispatcher.eventdispatcher.api.IEvent e)
    {
        // A non-empty stay-time token shows the button and schedules no further request from here.
        // An empty token hides the button and waits again, so the cycle repeats until a token
        // arrives.
        if (model.redGiftToke_StayTime != "")
        {
            view.ShowRedGiftAdBtn(true);//显示红包按钮
        }
        else
        {
            view.ShowRedGiftAdBtn(false);
            // The data may be null. Only an int equal to 1 sets isNewTime; a payload of another
            // type would throw when unboxed.
            if (e.data != null && (int)e.data == 1)
            {
                isNewTime = true;
            }
            CheckRedGiftAdBtnShowTime();//隔一段时间请求
        }
    }

    private void OnClickToCashUI()
    {
        dispatcher.Dispatch("UIController_Send_RedPacketGetWallet");
    }

    private void ResetMoneyText()
    {
        view.ResetMoneyText(model);
    }

    private void OnClickFullLevelIconBtn()
    {
        dispatcher.Dispatch("Menu_MoveToOtherScreen", new UICommandData(UIName.FullLevelMoneyUI, true));
    }

    //消第三行宝箱图标显示
    private void ShowKeyBoxIcon(strange.extensions.dispatcher.eventdispatcher.api.IEvent e)
    {
        view.ShowKeyBoxIcon((bool)e.data);
    }

    //飞出钥匙
    private void FlyKeyBoxIcon()
    {
        // Does nothing while the icon is hidden, and the icon is hidden right after flying, so
        // each showing grants at most one key.
        if (view.showKeyBoxIcon.activeSelf)
        {
            // The fly effect starts at the icon's world position and uses the key image in place
            // of the default coin.
            FlyEffectData flyEffectData = new FlyEffectData(1, view.showKeyBoxIcon.transform.position, "coin", 100f, 0.8f);
            flyEffectData.SetImg("KeyBoxUI_7", "MyImg/UI/KeyBoxUI/KeyBoxUI_7");
            dispatcher.Dispatch("TopUI_Command_FlyEffect", flyEffectData);
            view.showKeyBoxIcon.SetActive(false);

            model.AddKeyBoxKeyNum(1, "");
            // Opens the key box screen at three or more keys, for example when this key brings the
            // count from 2 to 3.
            if (model.GetKeyBoxKeyNum("") >= 3)
            {
                //开宝箱
                dispatcher.Dispatch("Menu_MoveToOtherScreen", new UICommandData(UIName.KeyBoxUI, true));
            }
            // Resets the level counter after every key flight, whether or not the box opened.
            model.SetKeyBoxLevelNumCounte(0, "");
        }
    }

    private void Open_IosRedGift()
    {
        view.Open_IosRedGift();
    }
}
