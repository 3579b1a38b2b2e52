/*
 * Wires the full-level money panel to the app: it initialises the view, hands a tip request onward
 * from one button and hides the panel from the other. It also registers the view in the model's UI
 * table.
 */
using strange.extensions.mediation.impl;


public class FullLevelMoneyUIMediator : EventMediator
{
    [Inject]
    public FullLevelMoneyUIView view { get; set; }
    [Inject]
    public Model model { get; set; }

    public override void OnRegister()
    {
        // Init runs before the listeners are added, so the view's buttons and text exist first.
        view.Init();
        view.dispatcher.AddListener(FullLevelMoneyUIView.Event_OnClickGetBtn, OnClickGetBtn);
        view.dispatcher.AddListener(FullLevelMoneyUIView.Event_OnClickGoOnBtn, OnClickGoOnBtn);
        model.UI_View_Dic.Add(UIName.FullLevelMoneyUI,view);//存在Model中，用于其它控件调用
    }

    private void OnClickGetBtn()
    {
        // Only raises a tip event with a fixed key; no money is handed out here.
        dispatcher.Dispatch("TopUI_Tips", "TopUI_TipsNoFullLevel");
    }

    private void OnClickGoOnBtn()
    {
        view.ShowVisible(false);
    }


}
