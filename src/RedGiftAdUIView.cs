/*
 * Runs a two-stage red packet popup: an ad stage with a pulsing play button and a delayed give-up
 * link, then a reward stage showing the amount over a falling coin effect. Init must run first,
 * because it finds the child objects and attaches the Buttons whose clicks become string events on
 * the injected dispatcher. Showing the view dispatches Event_CheckOpenState, and ShowState then
 * picks the stage from model.redGiftUI_OpenState. PlayAdSucc switches to the reward stage. The
 * Invoke and InvokeRepeating timers started by both stages keep running until CancelInvoke is
 * called when the view is hidden or held back.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class RedGiftAdUIView : View
{
    internal const string Event_OnClickCloseBtn = "Event_OnClickCloseBtn";
    internal const string Event_OnClickPlayOpenBtn = "Event_OnClickPlayOpenBtn";
    internal const string Event_CheckOpenState = "Event_CheckOpenState";
    internal const string Event_OnGiveUpBtn = "Event_OnGiveUpBtn";
    internal const string Event_CheckAgain= "Event_CheckAgain";
    private GameObject adCon = null;
    private GameObject giveUpTextBtn = null;
    private GameObject adBtn = null;
    private GameObject adHand = null;
    private GameObject getCon = null;
    private GameObject receiveBtn = null;
    private GameObject cashNowGetNum = null;
    private GameObject moneyExplainText = null;
    /// <summary>
    /// Each flag is true while its coin layer is falling; Update moves only the layers whose flag
    /// is set.
    /// </summary>
    private bool isDownUpEffect = false;
    private GameObject effectUpCon = null;
    private bool isDownCenterEffect = false;
    private GameObject effectCenterCon = null;
    private bool isDownDownEffect = false;
    private GameObject effectDownCon = null;
    
    [Inject] public IEventDispatcher dispatcher { get; set; }
    [Inject] public Model model { get; set; }


    internal void Init()
    {
        // Transform.Find returns null for a missing child, so a renamed object in these paths
        // makes the chained Find throw here.
        adCon = gameObject.transform.Find("ScreenAdaption_RedGiftUI_Center").Find("Center").Find("ADCon").gameObject;
        giveUpTextBtn = adCon.transform.Find("GiveUpText").gameObject;
        adBtn = adCon.transform.Find("BtnBg").gameObject;
        adHand = adCon.transform.Find("OpenHand").gameObject;

        getCon = gameObject.transform.Find("ScreenAdaption_RedGiftUI_Center").Find("Center").Find("GetCon").gameObject;
        receiveBtn= getCon.transform.Find("BtnBg").gameObject;
        cashNowGetNum = getCon.transform.Find("MoneyText").gameObject;
        moneyExplainText = getCon.transform.Find("MoneyExplainText").gameObject;

        effectUpCon = gameObject.transform.Find("ScreenAdaption_RedGiftUI_Up").Find("CoinEffectCoin").Find("Up").gameObject;
        effectCenterCon= gameObject.transform.Find("ScreenAdaption_RedGiftUI_Up").Find("CoinEffectCoin").Find("Center").gameObject;
        effectDownCon = gameObject.transform.Find("ScreenAdaption_RedGiftUI_Up").Find("CoinEffectCoin").Find("Down").gameObject;

        // Buttons are added at runtime, so these objects need no Button in the prefab.
        giveUpTextBtn.AddComponent<Button>().onClick.AddListener(GiveUpBtn);
        adBtn.AddComponent<Button>().onClick.AddListener(OnClickPlayOpenBtn);
        receiveBtn.AddComponent<Button>().onClick.AddListener(CloseBtn);
    }

    private void InitGetCon(Model model)
    {
        // Formatted with '.' whatever the device culture, as the split below expects.
        string cash = model.cashInfo.redPacketAmount.ToString(System.Globalization.CultureInfo.InvariantCulture);
        string[] str = cash.Split('.');
        if (str.Length == 1)
        { cash += ".00"; }
        else if (str[1].Length == 1)
        { cash += "0"; }
        cashNowGetNum.GetComponent<Text>().text = cash;
        // Fills the explain text's parameter with the wallet's withdrawal amount.
        moneyExplainText.GetComponent<I18nedText>().SetParams(model.cashInfo.wallet.moreXWithdrawalAmount);
    }

    public override void ShowVisible(bool visible)
    {
        View levelUpView;
        // Assumes LevleUPUI is already registered; if TryGetValue fails, levelUpView is null and
        // the next line throws.
        model.UI_View_Dic.TryGetValue(UIName.LevleUPUI, out levelUpView);

        // While the level-up UI is open, a request to show is held back: base.ShowVisible is
        // skipped, timers stop and Event_CheckAgain is dispatched so the show can be retried.
        if (levelUpView.gameObject.activeSelf  && visible)  //升级UI优先
        {
            CancelInvoke();
            dispatcher.Dispatch(Event_CheckAgain);
            return;
        }

        base.ShowVisible(visible);

        // On show, Event_CheckOpenState is dispatched so the stage can be chosen. On hide, the
        // repeating animations from ShowState or PlayAdSucc are stopped.
        if (visible)
        { dispatcher.Dispatch(Event_CheckOpenState); }
        else
        { CancelInvoke(); }
    }

    internal void ShowState(bool value,Model model)
    {
        // A false value changes nothing.
        if (value)
        {
            if (model.redGiftUI_OpenState == RedGiftState.OpenState)
            {
                adCon.SetActive(true);
                getCon.SetActive(false);
                // The give-up link appears only after 2 seconds. The button and hand animations
                // replay every second from now on.
                giveUpTextBtn.SetActive(false);
                Invoke("ShowGiveUpBtn", 2);
                InvokeRepeating("PlayAdConEffect", 0, 1);
                // The coin layers are hidden in case an earlier reward stage left them active.
                effectUpCon.SetActive(false);
                effectCenterCon.SetActive(false);
                effectDownCon.SetActive(false);
            }
            else if(model.redGiftUI_OpenState == RedGiftState.GetState)
            {
                PlayAdSucc(model);
            }
        }
    }

    private void ShowGiveUpBtn()
    {
        giveUpTextBtn.SetActive(true);
    }

    private void CloseBtn()
    {
        dispatcher.Dispatch(Event_OnClickCloseBtn);
    }
    private void GiveUpBtn()
    {
        dispatcher.Dispatch(Event_OnGiveUpBtn);
    }

    private void PlayAdConEffect()
    {
        adBtn.GetComponent<Animation>().Play();
        adHand.GetComponent<Animation>().Play();
    }

    private void PlayGetConEffect()
    {
        receiveBtn.GetComponent<Animation>().Play();
    }

    private void OnClickPlayOpenBtn()
    {
        dispatcher.Dispatch(Event_OnClickPlayOpenBtn);
    }

    internal void PlayAdSucc(Model model)
    {
        adCon.SetActive(false);
        getCon.SetActive(true);

        // The receive button pulses every 1.1 seconds until the view is hidden.
        InvokeRepeating("PlayGetConEffect", 0, 1.1f);
        InitGetCon(model);
        CoinEffectStart();
    }


    /// <summary>
    /// 红包铜钱雨下坠
    /// </summary>
    private void CoinEffectStart()
    {
        // All three layers restart at local y 667 so each run falls from the same height.
        effectUpCon.transform.localPosition = new Vector3(0, 667, 0);
        effectCenterCon.transform.localPosition= new Vector3(0, 667, 0);
        effectDownCon.transform.localPosition = new Vector3(0, 667, 0);

        effectUpCon.SetActive(true);
        effectCenterCon.SetActive(true);
        effectDownCon.SetActive(true);

         isDownUpEffect = true;
         isDownCenterEffect = true;
         isDownDownEffect = true;
    }

    private void Update()
    {
        // Each layer falls at its own speed (8, 6 and 7 per second, scaled by deltaTime), so the
        // layers drift apart. Once a layer's local y drops below -2500, it stops and is hidden.
        if (isDownUpEffect)
        {
            effectUpCon.transform.Translate(Vector3.down * 8 * Time.deltaTime);
            if (effectUpCon.transform.localPosition.y < -2500)
            {
                isDownUpEffect = false;
                effectUpCon.SetActive(false);
            }
        }

        if (isDownCenterEffect)
        {
            effectCenterCon.transform.Translate(Vector3.down * 6 * Time.deltaTime);
            if (effectCenterCon.transform.localPosition.y < -2500)
            {
                isDownCenterEffect = false;
                effectCenterCon.SetActive(false);
            }
        }

        if (isDownDownEffect)
        {
            effectDownCon.transform.Translate(Vector3.down * 7 * Time.deltaTime);
            if (effectDownCon.transform.localPosition.y < -2500)
            {
                isDownDownEffect = false;
                effectDownCon.SetActive(false);
            }
        }
    }
}
