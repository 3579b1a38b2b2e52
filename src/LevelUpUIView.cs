/*
 * Builds the level-up panel from child objects under a fixed hierarchy path, adds a button to the
 * close object and stretches the name background to screen width. Showing the panel plays the
 * particle effect, shows a native ad and raises the tips-refresh event. The mediator answers that
 * event by calling ReSetLevelTipsText with the model. Hiding the panel stops the effect and clears
 * the ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpUIView : strange.extensions.mediation.impl.View
{
    internal const string BackToMenu = "BackToMenu";

    internal const string Event_ReSetLevelTipsText = "Event_ReSetLevelTipsText";
    [Inject]
    public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

    GameObject effect;
    GameObject restBtn;
    GameObject nameBg;
    GameObject levelTipsText;
    internal void init()
    {
        // Each Find chain requires these children to exist; a missing one returns null and the
        // next call throws.
        restBtn = gameObject.transform.Find("ScreenAdaption_LevelUpUI_Center").Find("Viewport").Find("closeBtn").gameObject;
        effect = gameObject.transform.Find("ScreenAdaption_LevelUpUI_Center").Find("Viewport").Find("effect").gameObject;
        nameBg = gameObject.transform.Find("ScreenAdaption_LevelUpUI_Center").Find("Viewport").Find("LevelUpUINameBg").gameObject;
        levelTipsText = gameObject.transform.Find("ScreenAdaption_LevelUpUI_Center").Find("Viewport").Find("LevelTipsText").gameObject;
        restBtn.AddComponent<Button>().onClick.AddListener(onClickContinue);
        Vector2 Bg_Size = nameBg.GetComponent<RectTransform>().sizeDelta;
        // Only the width changes and the prefab height is kept, so a 1080-pixel-wide screen gives
        // a background 1080 wide.
        Bg_Size.x = Screen.width;
        nameBg.GetComponent<RectTransform>().sizeDelta = Bg_Size;

    }

    void Update()
    {

    }

    public override void ShowVisible(bool visible)
    {
        base.ShowVisible(visible);
        if (visible)
        {
        ToponAdManager.Instance.ShowNativeAd(EventSource.PlayerLevelUp);

            effect.GetComponent<ParticleSystem>().Play();
            dispatcher.Dispatch(Event_ReSetLevelTipsText);
        }
        else
        {
        ToponAdManager.Instance.CleanNativeAdView();
            effect.GetComponent<ParticleSystem>().Stop();
        }
    }
    public void onClickContinue()
    {
        dispatcher.Dispatch(BackToMenu);
    }

    internal void ReSetLevelTipsText(Model model)
    {
        // For example, level 7 becomes "Lv.7".
        levelTipsText.GetComponent<Text>().text = "Lv." + model.GetLevel("").ToString();
    }
}
