/*
 * Shows the full-level money panel: Init finds its two buttons and text, fills the amount text,
 * and turns each click into a dispatcher event for the mediator.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class FullLevelMoneyUIView : View
{

    internal const string Event_OnClickGetBtn = "Event_OnClickGetBtn";
    internal const string Event_OnClickGoOnBtn = "Event_OnClickGoOnBtn";


    GameObject GetBtn;
    GameObject GoOnBtn;
    GameObject MoneyText;

    [Inject]
    public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

    /// <summary>
    /// All three objects are found under ScreenAdaption_FullLevelMoneyUI_Center by exact name, and
    /// the fields stay null until this runs. The amount text always gets the fixed parameter
    /// "1000", not a value from data.
    /// </summary>
    internal void Init(){
        MoneyText = gameObject.transform.Find("ScreenAdaption_FullLevelMoneyUI_Center").Find("MoneyText").gameObject;
        GetBtn = gameObject.transform.Find("ScreenAdaption_FullLevelMoneyUI_Center").Find("GetBtn").gameObject;
        GoOnBtn = gameObject.transform.Find("ScreenAdaption_FullLevelMoneyUI_Center").Find("GoOnBtn").gameObject;
        GetBtn.AddComponent<Button>().onClick.AddListener(OnClickGetBtn);
        GoOnBtn.AddComponent<Button>().onClick.AddListener(OnClickGoOnBtn); 
        MoneyText.GetComponent<I18nedText>().SetParams("1000");
    }
    private void OnClickGetBtn()
    {
        dispatcher.Dispatch(Event_OnClickGetBtn);
    }

    private void OnClickGoOnBtn()
    {
        dispatcher.Dispatch(Event_OnClickGoOnBtn);
    }
}
