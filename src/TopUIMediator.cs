/*
 * Connects the top bar view to the model and events. On register it initialises the view, stores
 * it in the model's view table, shows the current coin count, and forwards coin updates and
 * fly-effect requests to the view.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

public class TopUIMediator : EventMediator
{
    [Inject]
    public TopUIView view { get; set; }
    [Inject]
    public Model model { get; set; }

    public override void OnRegister()
    {
        view.Init();
        model.UI_View_Dic.Add(UIName.GlobalUI, view);

        dispatcher.AddListener("TopUI_UpdateCoinNum", UpdateCoinText);
        dispatcher.AddListener("TopUI_FlyEffect", FlyEffect);


        view.UpdateCoinNum(model.GetCoin(""));
        dispatcher.Dispatch("TopUI_Command");
    }

    private void UpdateCoinText(IEvent evt)
    {
        // The event payload must be a boxed int; any other type throws here.
        view.UpdateCoinNum((int)evt.data);
    }

    private void FlyEffect(IEvent evt)
    {
        FlyEffectData data = evt.data as FlyEffectData;
        // If the payload is not a FlyEffectData, data is null and this line throws.
        view.FlyEffect(data.Num, data.StartPos, data.StartPosType, data.PosY, data.LoadImgName, data.LoadPath, data.Scale);
    }
}
