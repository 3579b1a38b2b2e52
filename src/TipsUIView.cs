/*
 * Shows a short translated tip that floats up and is then destroyed. Init loads the text prefab
 * and finds its container, so it must run before Tips.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class TipsUIView : View
{
    private GameObject tipsTextFabs;
    private GameObject tipsTextCon;
    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    internal void Init()
    {
        tipsTextFabs = Util.GetObjPrefabs("TipsText", "MyPrefabs/TopUI/TipsText");
        tipsTextCon = transform.gameObject.transform.Find("ScreenAdaption_TipsUI_Center").transform.Find("TipsCon").gameObject;
    }

    internal void Tips(string key)
    {
        // Each call creates a new text object, so several tips can be on screen at once.
        GameObject go = Instantiate(tipsTextFabs);
        go.GetComponent<Text>().color = Color.white;
        go.GetComponent<I18nedText>().SetMessage(key);

        go.transform.SetParent(tipsTextCon.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        // When the 1.2 s move ends, iTween calls TipsOver by name on this view's object with the
        // tip as its argument, which is how each copy gets destroyed.
        iTween.MoveTo(go, iTween.Hash("position", new Vector3(0, 1), "easetype", iTween.EaseType.easeInQuad, "time", 1.2f, "oncomplete", "TipsOver", "oncompleteparams", go, "oncompletetarget", gameObject));
        go.GetComponent<Animation>().Play();
    }

    private void TipsOver(GameObject gameObj)
    {
        Destroy(gameObj);
    }
}
