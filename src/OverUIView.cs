/*
 * Builds the game-over screen: init caches its widgets and wires four buttons, and every other
 * change goes out as a string event on the injected dispatcher for the mediator to answer. Two
 * panels share the screen, a score panel and a confirm panel, and ShowUI switches between them.
 * Showing the screen also shows a native ad, and hiding it clears that ad and reshows the banner.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;


public class OverUIView : View
{
    [Inject]
    public IEventDispatcher dispatcher { get; set; }
    internal const string BackToMenu = "BackToMenu";
    internal const string ADPLAYMenu = "ADPLAYMenu";
    internal const string RESTMenu = "RESTMenu";
    internal const string SHOW = "Show";
    internal const string Event_OnClickCloseBtn = "Event_OnClickCloseBtn";
    internal const string Event_ChoiceUIState = "Event_ChoiceUIState";

    private GameObject upCon;
    private GameObject numTxt;
    private GameObject hiNumTex;
    private GameObject tixianTex;
    private GameObject restBtn;
    private GameObject adBtn;
    private GameObject overUI;
    private GameObject sureUI;
    private GameObject closeBtn;
    private GameObject sureBtn;
    private GameObject nameBg;
    private GameObject tixianText;
    internal void init()
    {
        upCon = transform.Find("ScreenAdaption_OverUI_Center").transform.Find("Viewport").Find("OverUI").Find("UpCon").gameObject;
        numTxt = upCon.transform.Find("Numtext").gameObject;
        hiNumTex = upCon.transform.Find("HiNumtext").gameObject;
        tixianTex = upCon.transform.Find("tixianTxt").gameObject;
        tixianText = upCon.transform.Find("text2").gameObject;
        restBtn = transform.Find("ScreenAdaption_OverUI_Center").Find("Viewport").Find("OverUI").Find("restBtn").gameObject;
        adBtn = transform.Find("ScreenAdaption_OverUI_Center").Find("Viewport").Find("OverUI").Find("Btn").gameObject;
        overUI = transform.Find("ScreenAdaption_OverUI_Center").Find("Viewport").Find("OverUI").gameObject;
        sureUI = transform.Find("ScreenAdaption_OverUI_Center").Find("Viewport").Find("SureUI").gameObject;
        closeBtn = transform.Find("ScreenAdaption_OverUI_RightUp").Find("CloseBtn").gameObject;
        sureBtn = sureUI.transform.Find("SureBtn").gameObject;
        nameBg = sureUI.transform.Find("bg").gameObject;
        restBtn.AddComponent<Button>().onClick.AddListener(onClickContinue);
        adBtn.AddComponent<Button>().onClick.AddListener(OnClickAdBtn);
        sureBtn.AddComponent<Button>().onClick.AddListener(OnClickSureBtn);
        closeBtn.AddComponent<Button>().onClick.AddListener(OnClickCloseBtn);
        // Stretches the confirm panel's background to the screen width in pixels, measured once
        // when init runs.
        Vector2 newDelta = nameBg.GetComponent<RectTransform>().sizeDelta;
        newDelta.x = Screen.width;
        nameBg.GetComponent<RectTransform>().sizeDelta = newDelta;
    }

    /// <summary>
    /// Show is dispatched before the visibility change so the mediator fills the score texts first,
    /// and ChoiceUIState is dispatched last so the panel choice is applied on every show and every
    /// hide.
    /// </summary>
    public override void ShowVisible(bool visible)
    {
        dispatcher.Dispatch(SHOW);
        base.ShowVisible(visible);
        if (visible) {
            ToponAdManager.Instance.ShowNativeAd(EventSource.MissionEnd);
        }
        else {
            ToponAdManager.Instance.CleanNativeAdView();
            ToponAdManager.Instance.reshowBannerAd();
        }
        dispatcher.Dispatch(Event_ChoiceUIState);
    }

    public void onClickContinue()
    {
        dispatcher.Dispatch(RESTMenu);
    }
    public void OnClickAdBtn()
    {
        dispatcher.Dispatch(ADPLAYMenu);
    }
    /// <summary>
    /// A tixitxt of -999 is the value the mediator sends when no wallet data exists, and it hides
    /// both withdrawal texts; any other value is shown with float ToString, so 2.5 appears as 2.5.
    /// </summary>
    public void ShowcurNum(int curNum, int hiNum, float tixitxt)
    {
        numTxt.GetComponent<Text>().text = curNum.ToString();
        hiNumTex.GetComponent<Text>().text = hiNum.ToString();
        if (tixitxt == -999)
        {
            tixianTex.SetActive(false);
            tixianText.SetActive(false);
        }
        else {
            tixianTex.SetActive(true);
            tixianText.SetActive(true);
            tixianTex.GetComponent<Text>().text = tixitxt.ToString();
        }
    }

    /// <summary>
    /// Type 1 shows the confirm panel and close button and hides the score panel; any other value,
    /// 2 from the shown callers, shows the score panel and hides the other two.
    /// </summary>
    internal void ShowUI(int type) {
        if (type == 1)
        {
            overUI.SetActive(false);
            sureUI.SetActive(true);
            closeBtn.SetActive(true);
        }
        else {
            overUI.SetActive(true);
            sureUI.SetActive(false);
            closeBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Confirming moves straight to the score panel without dispatching anything to the mediator.
    /// </summary>
    private void OnClickSureBtn()
    {
        ShowUI(2);
    }
    private void OnClickCloseBtn()
    {
        dispatcher.Dispatch(Event_OnClickCloseBtn);
    }
}
