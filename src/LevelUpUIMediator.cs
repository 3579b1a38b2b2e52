/*
 * Connects the level-up panel to the rest of the app. On registration it initializes the view,
 * subscribes to the view's close and tips-refresh events, records the view in the model's UI
 * dictionary and dispatches a setup command. Closing hides this panel and any visible red-gift
 * panel, then requests the menu screen. Above a configured level it also clears a ball counter and
 * shows an interstitial ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelUpUIMediator : strange.extensions.mediation.impl.EventMediator
{
    [Inject]
    public LevelUpUIView view { get; set; }
    [Inject]
    public Model model { get; set; }

    public override void OnRegister()
    {
        // init must run first, because ShowVisible and ReSetLevelTipsText use the objects it looks
        // up.
        view.init();
        view.dispatcher.AddListener(LevelUpUIView.BackToMenu, onViewClicked);
        view.dispatcher.AddListener(LevelUpUIView.Event_ReSetLevelTipsText, ReSetLevelTipsText);
        model.UI_View_Dic.Add(UIName.LevleUPUI, view);
        dispatcher.Dispatch("LevelUpUI_Command");
    }
    public override void OnRemove()
    {
        view.dispatcher.RemoveListener(LevelUpUIView.BackToMenu, onViewClicked);
        Debug.Log("Mediator OnRemove");
    }
    private void onViewClicked()
    {
        view.ShowVisible(false);
        strange.extensions.mediation.impl.View UI_View;
        if (model.UI_View_Dic.TryGetValue(UIName.RedGiftAdUI, out UI_View))
        {
            // The Unity object check is false for a destroyed view, so stale dictionary entries
            // are skipped.
            if (UI_View && UI_View.gameObject.activeSelf)
            {
                UI_View.ShowVisible(false);
            }
        }
        dispatcher.Dispatch("LevelUpUI_LevelUpToOtherScreen", new UICommandData(UIName.MenuUI, true));
        //inter
        if (model.GetLevel("") > GameDefManager.INSTANCE.GetGameOptionInt(1405))
        {
            dispatcher.Dispatch("Clear_CreatBallNum");
            ToponAdManager.Instance.ShowInterstitialAd(EventSource.PlayLvUpAD, true, null, null);
        }
    }
    private void ReSetLevelTipsText()
    {
        view.ReSetLevelTipsText(model);
    }
}
