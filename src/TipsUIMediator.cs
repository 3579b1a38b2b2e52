/*
 * 提示框的中介器
 */
using strange.extensions.mediation.impl;

public class TipsUIMediator : EventMediator
{
    [Inject]
    public TipsUIView view { get; set; }
    [Inject]
    public Model model { get; set; }

    public override void OnRegister()
    {
        view.Init();
        model.UI_View_Dic.Add(UIName.TipsUI, view);
        // Every "TopUI_Tips" event shows its data as a tip; data that is not a string reaches the
        // view as null.
        dispatcher.AddListener("TopUI_Tips", Tips);
    }

    private void Tips(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
    {
        view.Tips(evt.data as string);
    }
}
