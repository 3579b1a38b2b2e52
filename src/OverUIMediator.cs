/*
 * Connects the game-over view to the shared Model and the context dispatcher: OnRegister
 * initializes the view, maps its string events to handlers, stores it in model.UI_View_Dic under
 * UIName.OverUI and then dispatches OverUI_Command. Most handlers hide the view and dispatch a
 * game-level event; the close handler only hides it, and the ad handler starts a video that
 * reports back to AdPlayerComplete.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class OverUIMediator : EventMediator
{
    [Inject]
    public OverUIView view { get; set; }
    [Inject]
    public Model model { get; set; }
    public override void OnRegister()
    {
        view.init();
        view.dispatcher.AddListener("BackToMenu", onViewClicked);
        view.dispatcher.AddListener("ADPLAYMenu", onViewADClicked);
        view.dispatcher.AddListener("RESTMenu", onViewRestClicked);
        view.dispatcher.AddListener("Show", onSHow);
        view.dispatcher.AddListener(OverUIView.Event_OnClickCloseBtn, OnClickCloseBtn);
        view.dispatcher.AddListener(OverUIView.Event_ChoiceUIState, Event_ChoiceUIState);
        model.UI_View_Dic.Add(UIName.OverUI, view);
        dispatcher.Dispatch("OverUI_Command");
    }
    
    public override void OnRemove()
    {
        view.dispatcher.RemoveListener("BackToMenu", onViewClicked);
        Debug.Log("Mediator OnRemove");
    }
    /// <summary>
    /// Passes -999 as the withdrawal amount when wallet data is missing; OverUIView.ShowcurNum
    /// treats exactly that value as the signal to hide the withdrawal texts.
    /// </summary>
    private void onSHow()
    {
        if (model.wallet != null && model.wallet.wallet != null)
        {
            view.ShowcurNum(model.GetScore(""), model.GetHighestScore(""), (float)model.wallet.wallet.moreXWithdrawalAmount);
        }
        else {
            view.ShowcurNum(model.GetScore(""), model.GetHighestScore(""), -999);
        }
    }
    private void onViewClicked()
    {
        view.ShowVisible(false);
        dispatcher.Dispatch("OverUI_OverToOtherScreen", new UICommandData(UIName.MenuUI,true));
    }
    private void onViewADClicked()
    {
        // AdPlayerComplete is named only by a string here, so the compiler does not check that the
        // method exists or keeps that name.
        ToponAdManager.Instance.ShowVideo(EventSource.ContinueGame,gameObject, "AdPlayerComplete");
    }
    private void onViewRestClicked()
    {
        view.ShowVisible(false);
        dispatcher.Dispatch("OverUI_RestGame");
    }
    private void AdPlayerComplete()
    {
        view.ShowVisible(false);
        dispatcher.Dispatch("OverUI_ContinueGame");
    }

    private void OnClickCloseBtn()
    {
        view.ShowVisible(false);
    }
    /// <summary>
    /// Picks layout 2, the score panel, when model.isGameOverToOverUI is set, and otherwise layout
    /// 1, the confirm panel with its close button.
    /// </summary>
    private void Event_ChoiceUIState() {
        if (model.isGameOverToOverUI)
        {
            view.ShowUI(2);
        }
        else {
            view.ShowUI(1);
        }
    }
}
