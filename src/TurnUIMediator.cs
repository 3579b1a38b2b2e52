/*
 * Runs the daily prize wheel. It listens to the view's events, picks the prize by a weighted
 * random roll, and has the view spin to it. When the spin completes it grants the reward, requests
 * a fly effect, and updates the gift-box and daily spin counters in the model.
 * curClickTurnBtnState and curStartTurnId carry the click's mode and the chosen id from the click
 * to the end of the spin.
 */
using System;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

public class TurnUIMediator : EventMediator
{
    [Inject]
    public TurnUIView view { get; set; }
    [Inject]
    public Model model { get; set; }
    [Inject]
    public GameDefManager GameDefManager { get; set; }
    [Inject]
    public GameOptions GameOptions { get; set; }

    private int curStartTurnId;
    private string curClickTurnBtnState;

    public override void OnRegister()
    {
        view.Init();
        // InitTurnUIValue needs the objects found by Init, so this order matters.
        view.InitTurnUIValue();

        view.RefreshGiftBoxState(model.GetTurnGiftBoxYetTimes(""));

        model.UI_View_Dic.Add(UIName.TurnUI, view);

        view.dispatcher.AddListener(TurnUIView.Event_OnClickDrawBtn, OnClickDrawBtn);
        view.dispatcher.AddListener(TurnUIView.Event_TurnComplete, TurnComplete);
        view.dispatcher.AddListener(TurnUIView.Event_OnClickGiftBtn, OnClickGiftBtn);
        view.dispatcher.AddListener(TurnUIView.Event_CheckTurnTimes, CheckTurnTimes);
        view.dispatcher.AddListener(TurnUIView.Event_CheckTurnAdBtnState, CheckTurnAdBtnState);
        // Handlers without an IEvent parameter are registered as no-argument callbacks.
        view.dispatcher.AddListener(TurnUIView.Event_CloseTurnUI, OnCloseTurnUI);
    }

    private void OnCloseTurnUI()
    {
        view.ShowVisible(false);
    }

    private void OnClickDrawBtn(IEvent evt)
    {
        // Saved so TurnComplete knows, after the spin, whether to record the free-spin time.
        curClickTurnBtnState = evt.data as string;
        if (evt.data as string == "free")
        {
            OnClickDrawBtnAdSucc();
        }
        else if (evt.data as string == "ad")
        {
            // The ad manager is given this object and the method name to call when the video
            // succeeds; the spin starts only then.
            ToponAdManager.Instance.ShowVideo(EventSource.TurningDraw, gameObject, "OnClickDrawBtnAdSucc");
        }

    }
    



    private void OnClickDrawBtnAdSucc()
    {
        // Weighted pick over ids 1 to 6: each id's Weight adds to a running total, and the first
        // total above the roll wins. E.g. with weights 30 and 20 and a roll of 45, id 1 reaches 30
        // and id 2 reaches 50 > 45, so id 2 wins.
        int probability = UnityEngine.Random.Range(0, 100);
        int getId = 0;
        int tempPro = 0;
        for (int i = 0; i < 6; i++)
        {
            if (probability >= tempPro)
            {
                TurnTableDef cfData = GameDefManager.GetTurnItemValueById(i + 1);
                tempPro += cfData.Weight;
                if (probability < tempPro)
                {
                    getId = i + 1;
                    break;
                }
            }
        }

        // A type 4 slot is shown on the wheel but never awarded: hitting it rolls again.
        if (GameDefManager.GetTurnItemValueById(getId).Type == 4)
        {
            OnClickDrawBtnAdSucc();
            return;
        }


        curStartTurnId = getId;
        view.OnClickDrawSucc(getId);

    }

    private void TurnComplete()
    {
        // Only free spins restart the free cooldown; ad spins leave the last free time unchanged.
        if (curClickTurnBtnState == "free")
        {
            model.SetTurnLastFreeTurnTime((int)Util.GetTimeStamp(), "");
            CheckTurnAdBtnState();
        }

        Debug.Log("转盘完成，得到id:" + curStartTurnId);
        // Number is cast to int for both the reward and the fly-effect count.
        AddReward(GameDefManager.GetTurnItemValueById(curStartTurnId).Type, (int)GameDefManager.GetTurnItemValueById(curStartTurnId).Number);

        // The effect starts at the winning slot's icon; TopUIView spawns at most 10 copies,
        // however large the number.
        FlyEffectData flyEffectData = new FlyEffectData((int)GameDefManager.GetTurnItemValueById(curStartTurnId).Number, view.GetItemPos(curStartTurnId));
        flyEffectData.SetImg(GameDefManager.GetTurnItemValueById(curStartTurnId).ShowImg, "MyImg/UI/TurnUI/" + GameDefManager.GetTurnItemValueById(curStartTurnId).ShowImg);
        dispatcher.Dispatch("TopUI_Command_FlyEffect", flyEffectData);

        // Each finished spin counts toward the gift box, which RefreshGiftBoxState compares with
        // Turn_GiftBoxMaxTimes.
        model.AddTurnGiftBoxYetTimes(1);
        view.RefreshGiftBoxState(model.GetTurnGiftBoxYetTimes(""));




        // The daily counter rises after the reward is given, and then the view may disable the
        // draw button.
        model.AddTurnYetTimes(1);
        CheckTurnTimes();
    }

    private void OnClickGiftBtn()
    {
        AddReward(GameOptions.Turn_GiftBoxType, GameOptions.Turn_GiftBoxNum);

        FlyEffectData flyEffectData = new FlyEffectData(GameOptions.Turn_GiftBoxNum, view.GetGiftBoxPos(), "null");
        string curShowImg = "";
        // Any gift type other than 1, 2 or 3 leaves the image name empty, so the fly effect shows
        // its prefab's own sprite.
        if (GameOptions.Turn_GiftBoxType ==1)
        {
            curShowImg = "TurnUI_ColorBall";
        }
        else if(GameOptions.Turn_GiftBoxType == 2)
        {
            curShowImg = "TurnUI_Bomb";
        }
        else if (GameOptions.Turn_GiftBoxType == 3)
        {
            curShowImg = "TurnUI_Coin";
        }
        flyEffectData.SetImg(curShowImg, "MyImg/UI/TurnUI/" + curShowImg);
        dispatcher.Dispatch("TopUI_Command_FlyEffect", flyEffectData);

        // Claiming resets the count to 0, so spins above the maximum are not carried over, e.g. 7
        // with a maximum of 5 becomes 0.
        model.SetTurnGiftBoxYetTimes(0);
        view.RefreshGiftBoxState(model.GetTurnGiftBoxYetTimes(""));
    }

    private void AddReward(int type, int Num)
    {
        // Types 1, 2 and 3 map to fuse balls, bombs and coins; any other type adds nothing.
        if (type == 1)
        {
            model.AddPropBall_Fuse(Num);
        } else if(type == 2)
        {
            model.AddPropBall_Bomb(Num);
        } else if(type == 3)
        {
            model.AddCoin(Num);
        }
    }

    private void CheckTurnTimes()
    {
        view.CheckTurnTimes(model.GetTurnYetTimes(""));
    }

    private void CheckTurnAdBtnState()
    {
        // The view compares this stored time with the current timestamp to choose between free and
        // ad mode.
        view.CheckTurnAdBtnState(model.GetTurnLastFreeTurnTime(""));
    }

}
