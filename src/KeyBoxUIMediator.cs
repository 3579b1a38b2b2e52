/*
 * Connects the key-box view to the shared Model. On registration it initializes the view, records
 * it in the model's UI table, and listens for the view's refresh, ad-key and close events. Each
 * box cell calls GetReward. It credits the rolled reward to the model, stores the opened entry,
 * dispatches a fly effect, spends one key and refreshes the view's buttons.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;

public class KeyBoxUIMediator : EventMediator
{
    [Inject]
    public KeyBoxUIView view { get; set; }
    [Inject]
    public Model model { get; set; }
    public override void OnRegister()
    {
        view.Init();
        model.UI_View_Dic.Add(UIName.KeyBoxUI, view);

        view.dispatcher.AddListener(KeyBoxUIView.Event_ReSetValueData, ReSetValueData);
        view.dispatcher.AddListener(KeyBoxUIView.Event_OnClick_AddAdKey, OnClick_AddAdKey);
        view.dispatcher.AddListener(KeyBoxUIView.Event_OnClickCloseBtn, OnClickCloseBtn);
    }
    private void ReSetValueData()
    {
        // Hands the model back to the view, which then renews and redraws the box list.
        view.ReSetValueBack(model);
    }

    /// <summary>
    /// 开箱子得到奖励
    /// </summary>
    public void GetReward(int id, int type, int num)
    {
        KeyBoxItem keyBoxItem = new KeyBoxItem();
        keyBoxItem.state = 1;
        keyBoxItem.num = num;

        // Type 1 gives balls, 2 gives bombs and 3 gives coins; any other type leaves the icon
        // empty and credits nothing, but the box is still marked opened and a key is still spent.
        if (type == 1)
        {
            keyBoxItem.iconName = "TurnUI_ColorBall";
            keyBoxItem.iconPath = "MyImg/UI/TurnUI/" + keyBoxItem.iconName;

            model.AddPropBall_Fuse(num);
        }
        else if (type == 2)
        {
            keyBoxItem.iconName = "TurnUI_Bomb";
            keyBoxItem.iconPath = "MyImg/UI/TurnUI/" + keyBoxItem.iconName;
            model.AddPropBall_Bomb(num);
        }
        else if (type == 3)
        {
            keyBoxItem.iconName = "TurnUI_Coin";
            keyBoxItem.iconPath = "MyImg/UI/TurnUI/" + keyBoxItem.iconName;

            model.AddCoin(num);
        }

        model.SetKeyBoxList(id, keyBoxItem);

        //飞金币
        FlyEffectData FlyData = new FlyEffectData(num > 10 ? 10 : num, view.GetVluePosition(id), "coin", 100f, 0.8f);
        FlyData.SetImg(keyBoxItem.iconName, keyBoxItem.iconPath);
        dispatcher.Dispatch("TopUI_Command_FlyEffect", FlyData);
        //更新钥匙数量
        model.AddKeyBoxKeyNum(-1);
        // The key count is lowered before the refresh so that the key slots and panels show the
        // new count.
        view.ResetBtnConState(model);
    }

    //领取了广告钥匙
    void OnClick_AddAdKey()
    {
        // The success handler is passed by name together with this object, so the string must
        // match OnClick_AddAdKey_Succ.
        ToponAdManager.Instance.ShowVideo(EventSource.GetKeyBoxKey, gameObject, "OnClick_AddAdKey_Succ");
    }
    void OnClick_AddAdKey_Succ()
    {
        // Each watched ad uses up one of the view's ad chances and grants three keys.
        view.AdTimesLeft--;
        model.AddKeyBoxKeyNum(3);
        view.ResetBtnConState(model);
    }

    //钥匙界面关闭
    void OnClickCloseBtn()
    {
        view.ShowVisible(false);
    }
}
