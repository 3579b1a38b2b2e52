/*
 * Builds and refreshes the key-box popup. Init resolves fixed child paths and wires the ad,
 * give-up and exit buttons to dispatch events that the mediator handles. Showing the popup creates
 * nine box cells once, resets the ad allowance to two and dispatches a refresh. The refresh comes
 * back through the mediator as ReSetValueBack with the Model, which redraws each cell by its state
 * and then lets ResetBtnConState choose one of three bottom panels: the key list, the ad offer or
 * exit. Every loop indexes entries 0–8, so both the model's list and the content must hold nine
 * entries.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class KeyBoxUIView : View
{
    //更新奖励宝箱的数据
    internal const string Event_ReSetValueData = "Event_ReSetValueData";
    //领取钥匙
    internal const string Event_OnClick_AddAdKey = "Event_OnClick_AddAdKey";
    //点击了弹窗的关闭按钮
    internal const string Event_OnClickCloseBtn = "OnClickCloseBtn";

    GameObject coinText;
    GameObject valueContent;

    GameObject exitCon;
    GameObject exitBtn;
    GameObject adCon;
    GameObject adBtn;
    GameObject adGiveUpBtn;
    GameObject keyCon;


    GameObject itemPrabs;
    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    internal void Init()
    {
        // The cell prefab is loaded once here and cloned in InitValueContent.
        itemPrabs = Util.GetObjPrefabs("KeyBoxItem", "MyPrefabs/KeyBoxUI/KeyBoxItem");
        valueContent = gameObject.transform.Find("ScreenAdaption_OverUI_Center").Find("Center").Find("BoxCon")
            .Find("Scroll View").Find("Viewport").Find("Content").gameObject;

        exitCon = gameObject.transform.Find("ScreenAdaption_OverUI_Center").Find("BtnCon").Find("ExitCon").gameObject;
        exitBtn = exitCon.transform.Find("ExitBtn").gameObject;

        adCon = gameObject.transform.Find("ScreenAdaption_OverUI_Center").Find("BtnCon").Find("AdCon").gameObject;
        adBtn = adCon.transform.Find("AdBtn").gameObject;
        adGiveUpBtn = adCon.transform.Find("GiveUpBtn").gameObject;

        keyCon = gameObject.transform.Find("ScreenAdaption_OverUI_Center").Find("BtnCon").Find("ChoiceCon").gameObject;


        adBtn.AddComponent<Button>().onClick.AddListener(OnClick_AddAdKey);
        adGiveUpBtn.AddComponent<Button>().onClick.AddListener(OnClickCloseBtn);
        exitBtn.AddComponent<Button>().onClick.AddListener(OnClickCloseBtn);
    }

    public override void ShowVisible(bool visible)
    {
        base.ShowVisible(visible);
        if (visible)
        {
            //初始化
            if (valueContent.transform.childCount == 0)
            {
                // Cells are built only while the content is empty, so reopening the popup reuses
                // the same nine cells.
                InitValueContent();
            }
            // The ad allowance starts again at two each time the popup is shown, before the
            // refresh reads it.
            AdTimesLeft = 2;
            ReSetValue();
        }
    }
    public int AdTimesLeft = 2;
    void InitValueContent()
    {
        for (int i = 0; i < 9; i++)
        {
            GameObject go = GameObject.Instantiate(itemPrabs) as GameObject;
            go.transform.SetParent(valueContent.transform);
            go.transform.localScale = Vector3.one;
            Vector3 pos = go.transform.localPosition;
            pos.z = 0;
            go.transform.localPosition = pos;
            // The id equals the child index, so the model list index, the cell and GetVluePosition
            // all refer to the same box.
            go.AddComponent<KeyBoxItemData>().id = i;
        }
    }
    void ReSetValue()
    {
        dispatcher.Dispatch(Event_ReSetValueData);
    }
    internal void ReSetValueBack(Model model)
    {
        // SetNewKeyBoxList is called on every refresh before states are read, so the cells show
        // whatever list that call leaves.
        model.SetNewKeyBoxList();
        for (int i = 0; i < 9; i++)
        {
            //0 未开出 1 得到了
            if (model.GetKeyBoxList()[i].state == 0)
            {
                valueContent.transform.GetChild(i).Find("Bg").Find("ShowReward").gameObject.SetActive(false);

                valueContent.transform.GetChild(i).Find("Bg").Find("Box").gameObject.SetActive(true);
                // The lid rotation is reset so that a cell whose open animation played earlier
                // looks closed again.
                valueContent.transform.GetChild(i).Find("Bg").Find("Box").Find("Muxiang_moxing").Find("Muxiang_gaizi1").rotation = Quaternion.Euler(0, 0, 0);
            }
            else if (model.GetKeyBoxList()[i].state == 1)
            {
                valueContent.transform.GetChild(i).Find("Bg").Find("ShowReward").gameObject.SetActive(true);

                valueContent.transform.GetChild(i).Find("Bg").Find("Box").gameObject.SetActive(false);

                ResetOne(model, i);
            }
            // Runs after the visuals are set and may add the cell's Button before the cell's own
            // Start has run.
            valueContent.transform.GetChild(i).GetComponent<KeyBoxItemData>().CheckBtnEnable();
        }
        ResetBtnConState(model);
    }

    private void ResetOne(Model model, int index)
    {
        // Guards against indexes past the nine cells.
        if (index >= 9)
        {
            return;
        }
        // The icon is replaced only when both name and path are set; otherwise the prefab's sprite
        // stays, while the count text is always written.
        if (model.GetKeyBoxList()[index].iconName != "" && model.GetKeyBoxList()[index].iconPath != "")
        {
            valueContent.transform.GetChild(index).Find("Bg").Find("ShowReward").Find("Icon").GetComponent<Image>().sprite =
                Util.GetSpritePrefabs(model.GetKeyBoxList()[index].iconName, model.GetKeyBoxList()[index].iconPath);
            valueContent.transform.GetChild(index).Find("Bg").Find("ShowReward").Find("Icon").GetComponent<Image>().SetNativeSize();
        }

        valueContent.transform.GetChild(index).Find("Bg").Find("ShowReward").Find("NumText").GetComponent<Text>().text = model.GetKeyBoxList()[index].num + "";
    }

    internal Vector3 GetVluePosition(int id)
    {
        return valueContent.transform.GetChild(id).transform.position;
    }

    internal void ResetBtnConState(Model model)
    {
        //获得宝物总个数
        int num = 0;
        for (int i = 0; i < 9; i++)
        {
            //0 未开出 1 得到了
            if (model.GetKeyBoxList()[i].state == 1)
                num++;
        }
        // When all nine boxes are opened, only the exit panel is shown, whatever keys remain.
        if (num >= 9)
        {
            keyCon.SetActive(false);
            exitCon.SetActive(true);
            adCon.SetActive(false);
            return;
        }

        if (model.GetKeyBoxKeyNum() > 0)
        {
            keyCon.SetActive(true);
            exitCon.SetActive(false);
            adCon.SetActive(false);
            // All three key slots are first reset to the empty sprite, then the first keyNum slots
            // are filled; with 2 keys, slots 0 and 1 show filled and slot 2 shows empty.
            for (int i = 0; i < 3; i++)
            {
                keyCon.transform.Find("KeyListCon").GetChild(i).gameObject.GetComponent<Image>().sprite = Util.GetSpritePrefabs("KeyBoxUI_8", "MyImg/UI/KeyBoxUI/KeyBoxUI_8");
            }
            for (int i = 0; i < model.GetKeyBoxKeyNum(); i++)
            {
                keyCon.transform.Find("KeyListCon").GetChild(i).gameObject.GetComponent<Image>().sprite = Util.GetSpritePrefabs("KeyBoxUI_7", "MyImg/UI/KeyBoxUI/KeyBoxUI_7");
            }
        }
        else
        {
            // With no keys left, the ad offer appears while ad chances remain; otherwise only exit
            // is offered.
            if (AdTimesLeft > 0)
            {
                keyCon.SetActive(false);
                exitCon.SetActive(false);
                adCon.SetActive(true);
            }
            else
            {
                keyCon.SetActive(false);
                exitCon.SetActive(true);
                adCon.SetActive(false);
            }
        }
    }
    void OnClick_AddAdKey()
    {
        dispatcher.Dispatch(Event_OnClick_AddAdKey);
    }
    void OnClickCloseBtn()
    {
        dispatcher.Dispatch(Event_OnClickCloseBtn);
    }
}
