/*
 * Draws and animates the prize wheel. It builds six slots 60 degrees apart, blinks the border
 * light, and spins the wheel with a speed that drops by a fixed step each frame until it stops on
 * the chosen slot. It also shows gift-box progress and button states. User actions go to the
 * mediator as events, and data comes back through internal methods. Init must run before the other
 * methods, as they use the objects it finds and the buttons it adds.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class TurnUIView : View
{
    /// <summary>
    /// The border light turns one 15° step every 0.5 s, cycling through 0, 15, 30 and 45.
    /// </summary>
    private float shineMaxTime = 0.5f;
    private float shineCurTime;
    private int shineStep;

    /// <summary>
    /// The starting value, about 44.35, is replaced by GetTurnRotateSpeed before any spin, since
    /// the wheel only turns after OnClickDrawSucc.
    /// </summary>
    private float turnRotateSpeed = Mathf.Sqrt(2 * 180 * 5.5f) - 0.15f;
    /// <summary>
    /// Speed lost per frame, in degrees per frame; GetTurnRotateSpeed uses the same value to aim
    /// the stop.
    /// </summary>
    private float turnRotateDis = 0.3f;
    private bool isStartTurnRotate;


    private GameObject shineCon;
    private GameObject turnDrawBtn;
    private GameObject turn;
    private GameObject turnValueCon;
    private GameObject turnItem;

    private GameObject giftBoxBarValue;
    private GameObject boxGiftBtn;
    private GameObject boxGiftImg;
    private GameObject boxGiftBoxText;
    private GameObject boxGiftBoxEnoughText;

    private GameObject closeBtn;

    private GameObject timesExplainText;

    [Inject]
    public IEventDispatcher dispatcher { get; set; }
    [Inject]
    public GameDefManager GameDefManager { get; set; }
    [Inject]
    public GameOptions GameOptions { get; set; }

    internal const string Event_OnClickDrawBtn = "Event_OnClickDrawBtn";
    internal const string Event_TurnComplete = "Event_TurnComplete";
    internal const string Event_OnClickGiftBtn = "Event_OnClickGiftBtn";
    internal const string Event_CheckTurnTimes = "Event_CheckTurnTimes";
    internal const string Event_CheckTurnAdBtnState = "Event_CheckTurnAdBtnState";
    internal const string Event_CloseTurnUI = "Event_CloseTurnUI";

    internal void Init()
    {
        shineCon = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_Center").transform.Find("TurnLightBg").transform.Find("TurnBorder").gameObject;
        turnDrawBtn = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_Center").transform.Find("TurnLightBg").transform.Find("TurnBtn").gameObject;
        turn = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_Center").transform.Find("TurnLightBg").transform.Find("Turn").gameObject;
        turnValueCon = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_Center").transform.Find("TurnLightBg").transform.Find("TurnValueCon").gameObject;
        turnItem = Util.GetObjPrefabs("TurnValueItem", "MyPrefabs/TurnUI/TurnValueItem");

        giftBoxBarValue = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_Center").transform.Find("TurnLightBg").transform.Find("TurnTimesBar").transform.Find("BarBg").Find("BarValue").gameObject;
        boxGiftBtn = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_Center").transform.Find("TurnLightBg").transform.Find("ReceiveBtn").Find("TurnBtnBg").gameObject;
        boxGiftImg = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_Center").transform.Find("TurnLightBg").transform.Find("TurnTimesBar").Find("TurnGiftIcon").gameObject;
        boxGiftBoxText = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_Center").transform.Find("TurnLightBg").transform.Find("TurnTimesBar").Find("TimesText").gameObject;
        boxGiftBoxEnoughText = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_Center").transform.Find("TurnLightBg").transform.Find("TurnTimesBar").Find("TimesEnoughText").gameObject;

        closeBtn = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_LeftUp").transform.Find("CloseTurnUIBtn").gameObject;

        timesExplainText = transform.gameObject.transform.Find("ScreenAdaption_TurnUI_Center").transform.Find("TurnLightBg").transform.Find("TimesExplainText").gameObject;

        // The draw and close buttons get a new Button component, while the gift button uses one
        // already on its object.
        turnDrawBtn.AddComponent<Button>().onClick.AddListener(OnClickDrawBtn);
        boxGiftBtn.GetComponent<Button>().onClick.AddListener(OnClickGiftBtn);
        boxGiftBoxText.GetComponent<I18nedText>().SetParams(GameOptions.Turn_GiftBoxMaxTimes);

        closeBtn.AddComponent<Button>().onClick.AddListener(OnClose);

    }

    public override void ShowVisible(bool visible)
    {
        base.ShowVisible(visible);
        if (visible)
        {
            // On each show the mediator refreshes the daily limit and the free-or-ad state from
            // the model.
            dispatcher.Dispatch(Event_CheckTurnTimes);
            dispatcher.Dispatch(Event_CheckTurnAdBtnState);
        }

        if (!visible)
        {
            ToponAdManager.Instance.reshowBannerAd();
        }
    }

    private void OnClose()
    {
        dispatcher.Dispatch(Event_CloseTurnUI);
    }


    private void Update()
    {
        // Uses Time.time, so the blink follows game time rather than frame count.
        if (Time.time - shineCurTime >= shineMaxTime)
        {
            shineCurTime = Time.time;
            RotateLight(shineStep * 15);
            shineStep++;
            if (shineStep >= 4)
            {
                shineStep = 0;
            }
        }

        if (isStartTurnRotate)
        {
            // Speed is in degrees per frame, so the spin length depends on the frame count, not on
            // time.
            turn.transform.Rotate(Vector3.back * turnRotateSpeed);

            // Zero is tested before the decrement, so after the speed clamps to 0 one more frame
            // passes before Event_TurnComplete is sent; the clamp below makes the exact comparison
            // reachable.
            if (turnRotateSpeed == 0)
            {
                isStartTurnRotate = false;

                dispatcher.Dispatch(Event_TurnComplete);
            }

            turnRotateSpeed -= turnRotateDis;
            if (turnRotateSpeed < 0)
            {
                turnRotateSpeed = 0;
            }
        }
    }

    internal void InitTurnUIValue()
    {
        // Slot i+1 is rotated by i*60 degrees, so id n sits at (n-1)*60, the angle OnClickDrawSucc
        // aims for; children are added in id order, which GetItemPos relies on.
        for (int i = 0; i < 6; i++)
        {
            TurnTableDef cfData = GameDefManager.GetTurnItemValueById(i + 1);
            GameObject go = Instantiate(turnItem);
            Sprite showImgSprite = Util.GetSpritePrefabs(cfData.ShowImg, "MyImg/UI/TurnUI/" + cfData.ShowImg);
            go.transform.Find("ItemIcon").GetComponent<Image>().sprite = showImgSprite;
            go.transform.Find("ItemIcon").GetComponent<Image>().SetNativeSize();
            go.transform.Find("ItemNumText").GetComponent<Text>().text = cfData.Number.ToString();
            // Type 4 slots show their number through the CashUI_CashLevel message, with the number
            // as its parameter, instead of the plain number.
            if (cfData.Type == 4)
            {
                go.transform.Find("ItemNumText").gameObject.AddComponent<I18nedText>();
                go.transform.Find("ItemNumText").gameObject.GetComponent<I18nedText>().MessageCode = "CashUI_CashLevel";
                go.transform.Find("ItemNumText").gameObject.GetComponent<I18nedText>().isParamText = true;
                go.transform.Find("ItemNumText").gameObject.GetComponent<I18nedText>().SetParams(cfData.Number.ToString());
            }

            go.transform.SetParent(turnValueCon.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = new Vector3(0, 0, i * 60);
        }
    }

    internal void RefreshGiftBoxState(int curTimes)
    {
        // E.g. with a maximum of 5, 3 spins give a fill of 0.6, the text shows 2 remaining, and
        // the button stays grey and disabled; 7 spins give a fill clamped to 1, the enough text
        // and an active button.
        float barValue = (float)curTimes / (float)GameOptions.Turn_GiftBoxMaxTimes;
        if (curTimes >= GameOptions.Turn_GiftBoxMaxTimes)
        {
            boxGiftBoxEnoughText.SetActive(true);
            boxGiftBoxText.SetActive(false);
        }
        else
        {
            boxGiftBoxEnoughText.SetActive(false);
            boxGiftBoxText.SetActive(true);
            boxGiftBoxText.GetComponent<I18nedText>().SetParams(GameOptions.Turn_GiftBoxMaxTimes - curTimes);

        }


        if (barValue > 1)
        {
            barValue = 1;
        }
        giftBoxBarValue.GetComponent<Image>().fillAmount = barValue;

        if (curTimes >= GameOptions.Turn_GiftBoxMaxTimes)
        {
            boxGiftBtn.GetComponent<Button>().enabled = true;
            boxGiftBtn.GetComponent<Image>().color = Color.white;
        }
        else
        {
            boxGiftBtn.GetComponent<Button>().enabled = false;
            boxGiftBtn.GetComponent<Image>().color = Color.gray;
        }
    }

    private void RotateLight(float angle)
    {
        shineCon.transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    private void OnClickDrawBtn()
    {
        // Clicks during a spin are ignored; the mode is read from which button text is visible,
        // which CheckTurnAdBtnState sets.
        if (!isStartTurnRotate)
        {

            if (turnDrawBtn.transform.Find("TurnBtnFreeText").gameObject.activeSelf)
            {
                dispatcher.Dispatch(Event_OnClickDrawBtn, "free");
            }
            else
            {
                dispatcher.Dispatch(Event_OnClickDrawBtn, "ad");
            }
        }

    }

    internal void OnClickDrawSucc(int id)
    {
        Debug.Log("当前转盘转到的ID:" + id);
        turnRotateSpeed = GetTurnRotateSpeed((id - 1) * 60);
        isStartTurnRotate = true;
    }

    private float GetTurnRotateSpeed(float stopAngleNum)
    {
        float curAngleNum = turn.transform.localEulerAngles.z;
        // Worked case: a stop angle of 0 with the wheel at 0 gives sqrt(2160 + 360*0.3*2) - 0.15 =
        // sqrt(2376) - 0.15, about 48.59 degrees per frame, which then drops by 0.3 each frame.
        return Mathf.Sqrt((2 * 360 * 3) + (360 - (stopAngleNum - curAngleNum)) * turnRotateDis * 2) - turnRotateDis / 2;
    }

    internal Vector3 GetItemPos(int num)
    {
        // Child index num-1 assumes the slots are the container's children in id order, as
        // InitTurnUIValue adds them.
        return turnValueCon.transform.GetChild(num - 1).Find("ItemIcon").position;
    }

    internal Vector3 GetGiftBoxPos()
    {
        return boxGiftImg.transform.position;
    }

    private void OnClickGiftBtn()
    {
        dispatcher.Dispatch(Event_OnClickGiftBtn);
    }

    internal void CheckTurnTimes(int curDailyTurnTimes)
    {
        // The button is disabled once the count reaches the daily limit, so a player gets
        // Turn_DailyTimes spins.
        if (curDailyTurnTimes >= GameOptions.Turn_DailyTimes)
        {
            // Disabling the Button component stops clicks, while the grey tint shows that state.
            turnDrawBtn.GetComponent<Button>().enabled = false;
            turnDrawBtn.transform.Find("TurnBtnBg").GetComponent<Image>().color = Color.gray;
            timesExplainText.SetActive(true);
        }
        else
        {
            turnDrawBtn.GetComponent<Button>().enabled = true;
            turnDrawBtn.transform.Find("TurnBtnBg").GetComponent<Image>().color = Color.white;
            timesExplainText.SetActive(false);
        }
    }

    internal void CheckTurnAdBtnState(int lastTime)
    {
        // Free once more than Turn_FreeMin*60 has passed since the last free spin, e.g.
        // Turn_FreeMin 30 needs a gap over 1800; a gap of exactly 1800 still means ad mode.
        if(Util.GetTimeStamp() - lastTime > GameOptions.Turn_FreeMin * 60)
        {
            turnDrawBtn.transform.Find("TurnBtnText").gameObject.SetActive(false);
            turnDrawBtn.transform.Find("TurnBtnFreeText").gameObject.SetActive(true);
        }
        else
        {
            turnDrawBtn.transform.Find("TurnBtnText").gameObject.SetActive(true);
            turnDrawBtn.transform.Find("TurnBtnFreeText").gameObject.SetActive(false);
        }
    }

}
