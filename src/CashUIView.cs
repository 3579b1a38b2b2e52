/*
 * Runs the cash-withdrawal screen: it finds its child objects, turns clicks into named dispatcher
 * events, and redraws itself when the listener calls back with wallet, order or history data. Init
 * must run first, because every other method uses the objects it looks up and fills in. InitValue
 * builds or refreshes the list of withdrawal amounts and selects the first one. choiceNumInt is
 * then moved by ResetChoiceItem and read by ShowInputCon to pick the amount. Sending an order runs
 * through a chain of panels: agreement toggle, then input form, then success panel. The close
 * button steps back through that chain one panel at a time.
 */
using System;
using System.Linq;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class CashUIView : View
{
    /// <summary>
    /// Listeners subscribe to these string values on the injected dispatcher, so renaming a value
    /// detaches its listener without any error.
    /// </summary>
    internal const string Event_OnClickCloseBtn = "Event_OnClickCloseBtn";  //点击关闭按钮
    internal const string Event_ResetInfo = "Event_ResetInfo";  //重新初始化数值
    internal const string Event_OnClickHistoryBtn = "Event_OnClickHistoryBtn";  //点击提现历史按钮
    internal const string Event_OnClickGetMoneyBtn = "Event_OnClickGetMoneyBtn";  //点击提现按钮
    internal const string Event_OnClickLookUserRule = "Event_OnClickLookUserRule";  //点击查看规则
    internal const string Event_OnClickSendOrderBtn = "Event_OnClickSendOrderBtn";  //点击去提现

    GameObject CloseBtn;//关闭按钮
    GameObject curCashNumText;//红包币数加载
    GameObject item;//提现模版
    GameObject itemCon;//提现父类
    GameObject agreeRuleBtn;//同意协议（确认可以提现）
    GameObject moneyHistoryBtn;//历史提现记录按钮
    GameObject getMoneyBtn;//提现按钮
    GameObject tipsTextFabs;//tips模版
    GameObject tipsTextCon;//tips加载处
    GameObject userRuleBtn;//查看提现规则按钮
    GameObject inputInfoCon;//填写信息界面
    GameObject inputConNameText;//填写信息的标题名字
    public GameObject zhifubaoInput;//支付宝账号
    public GameObject nameInput;//用户名
    public GameObject phoneNumInput;//电话号
    GameObject sendOrderBtn;//发送订单（确认提现）
    GameObject getSuccCon;//提现成功界面
    GameObject yourOderNumText;//你的订单号加载
    GameObject zhifuNumText;//将会在几分钟内发放到支付宝账号加载

    GameObject historyCon;//提现历史父类
    GameObject historyBg;//提现历史_黑色背景
    GameObject historyItem;//提现历史单个记录
    GameObject historyCloseBtn;//提现历史关闭按钮
    GameObject historyNoTipsText;//无提现历史纪录时加载的文字
    GameObject historyScroll;//提现历史scroll
    GameObject historyContent;//提现历史内容加载处

    /// <summary>
    /// Public, but Init overwrites it from a fixed hex string, so a value set in the inspector does
    /// not last.
    /// </summary>
    public Color choiceTextColor;//选中的文字颜色
    Color noChoiceTextColor;//未选中的文字颜色
    /// <summary>
    /// Index into wallet.withdrawalOpts of the selected amount. InitValue resets it to 0 and
    /// ResetChoiceItem sets it to the clicked item's id. ShowInputCon reads it to show the amount.
    /// </summary>
    public int choiceNumInt;
    [Inject]
    public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

    /// <summary>
    /// Every lookup here is by exact child name, and the fields stay null until this runs. Buttons
    /// are added in code rather than taken from the prefab, so calling this more than once would
    /// add more Buttons and listeners.
    /// </summary>
    internal void Init() {//所有找子物体的entity必须在此脚本执行
        ColorUtility.TryParseHtmlString("#F57D20", out choiceTextColor);
        ColorUtility.TryParseHtmlString("#87501A", out noChoiceTextColor);
        tipsTextFabs = Util.GetObjPrefabs("TipsText", "MyPrefabs/TopUI/TipsText");
        historyItem= Util.GetObjPrefabs("CashHistoryItem", "MyPrefabs/CashUI/CashHistoryItem");
        CloseBtn = gameObject.transform.Find("ScreenAdaption_Cash_LeftUp").Find("BackBtn").gameObject;

        var cenTerEntity = gameObject.transform.Find("ScreenAdaption_Cash_Center").gameObject;
        curCashNumText = cenTerEntity.transform.Find("CashNumCon").Find("CurCashNumText").gameObject;
        itemCon= cenTerEntity.transform.Find("Scroll View").Find("Viewport").Find("Content").gameObject;
        agreeRuleBtn= cenTerEntity.transform.Find("UserRuleCon").Find("RightBg").gameObject;
        moneyHistoryBtn= cenTerEntity.transform.Find("CashNumCon").Find("CashHistory").gameObject;
        getMoneyBtn= cenTerEntity.transform.Find("GetBtn").gameObject;
        tipsTextCon= cenTerEntity.transform.Find("TipsCon").gameObject;
        userRuleBtn= cenTerEntity.transform.Find("UserRuleCon").Find("RuleBtn").gameObject;
        inputInfoCon= cenTerEntity.transform.Find("InfoCon").gameObject;
        inputConNameText =inputInfoCon.transform.Find("Name").gameObject;
        zhifubaoInput=inputInfoCon.transform.Find("DownBg").Find("zhifubao").gameObject;
        nameInput= inputInfoCon.transform.Find("DownBg").Find("TrueName").gameObject;
        phoneNumInput = inputInfoCon.transform.Find("DownBg").Find("PhoneNum").gameObject;
        sendOrderBtn = inputInfoCon.transform.Find("SureBtn").gameObject;
        getSuccCon = cenTerEntity.transform.Find("GetSuccCon").gameObject;
        yourOderNumText = getSuccCon.transform.Find("CenterBg").Find("YourOderNumText").gameObject;
        zhifuNumText = getSuccCon.transform.Find("CenterBg").Find("zhifuNumText").gameObject;

        historyCon = gameObject.transform.Find("ScreenAdaption_Cash_Center_History").Find("HistooryCon").gameObject;
        historyBg = gameObject.transform.Find("HistoryBg").gameObject;
        historyCloseBtn = historyCon.transform.Find("CloseBtn").gameObject;
        historyNoTipsText = historyCon.transform.Find("NoHistoryTipsText").gameObject;
        historyScroll = historyCon.transform.Find("ValueBg").Find("Scroll View").gameObject;
        historyContent = historyScroll.transform.Find("Viewport").Find("Content").gameObject;

        item = Util.GetObjPrefabs("CashItem", "MyPrefabs/CashUI/CashItem");
        CloseBtn.AddComponent<Button>().onClick.AddListener(OnClickCloseBtn);
        agreeRuleBtn.AddComponent<Button>().onClick.AddListener(OnClickAgreeRuleBtn);
        moneyHistoryBtn.AddComponent<Button>().onClick.AddListener(OnClickHistoryBtn);
        getMoneyBtn.AddComponent<Button>().onClick.AddListener(OnClickGetMoneyBtn);
        userRuleBtn.AddComponent<Button>().onClick.AddListener(OnClickLookUserRule);
        sendOrderBtn.AddComponent<Button>().onClick.AddListener(OnClickSendOrderBtn);
        historyCloseBtn.AddComponent<Button>().onClick.AddListener(CloseHistoryCon);
    }

    public override void ShowVisible(bool visible)
    {
        base.ShowVisible(visible);
        if (visible)
        {
            // Asks the listener to reload the wallet each time the screen is shown, which leads
            // back into InitValue.
            dispatcher.Dispatch(Event_ResetInfo);
        }
    }
    /// <summary>
    /// Closes the innermost open panel first: the success panel, then the input form. The close
    /// event is dispatched only when neither panel is open.
    /// </summary>
    private void OnClickCloseBtn() {
        if (getSuccCon.activeSelf)
        {//如果提现成功
            getSuccCon.SetActive(false);
            return;
        }
        else if (inputInfoCon.activeSelf)
        {//输入账号界面
            inputInfoCon.SetActive(false);
            return;
        }
        dispatcher.Dispatch(Event_OnClickCloseBtn);
    }

    /// <summary>
    /// Builds the option list once and later only refreshes it; child i matches withdrawalOpts[i],
    /// and a list of another count than the items shown is built afresh.
    /// </summary>
    internal void InitValue(ScRedPacketGetWallet info) {
        curCashNumText.GetComponent<I18nedText>().SetParams("" + info.wallet.balance);
        if (itemCon.transform.childCount != info.wallet.withdrawalOpts.Count)
        {//档位数量变了则清掉旧的记录
            // Destroy is deferred until the end of the frame, so each child is detached first.
            // That makes childCount drop to 0 at once, which the check just below needs in order
            // to rebuild. Example: 4 old children and 3 options give 4 detached, 0 left, and 3
            // built.
            for (int i = itemCon.transform.childCount - 1; i >= 0; i--)
            {
                GameObject oldObj = itemCon.transform.GetChild(i).gameObject;
                oldObj.transform.SetParent(null);
                GameObject.Destroy(oldObj);
            }
        }
        if (itemCon.transform.childCount <= 0)
        {//如果刚进来的时候还没生成列表
            for (int i = 0; i < info.wallet.withdrawalOpts.Count; i++)
            {//未生成记录则生成记录
                var popData = info.wallet.withdrawalOpts[i];
                var obj = UnityEngine.Object.Instantiate(item);
                obj.transform.Find("CashLevelText").GetComponent<I18nedText>().SetParams(popData.amount.ToString());
                // Type 1 entries show NewUserTips and the highlighted Bg with the choice colour,
                // but not ChoiceImg. Types other than 0 and 1 keep the prefab's defaults.
                if (popData.type==0)
                {
                    obj.transform.Find("NewUserTips").gameObject.SetActive(false);
                    obj.transform.Find("Bg").gameObject.SetActive(false);
                    obj.transform.Find("CashLevelText").GetComponent<UnityEngine.UI.Text>().color = noChoiceTextColor;
                    obj.transform.Find("ChoiceImg").gameObject.SetActive(false);
                }else if(popData.type == 1)
                {
                    obj.transform.Find("NewUserTips").gameObject.SetActive(true);
                    obj.transform.Find("Bg").gameObject.SetActive(true);
                    obj.transform.Find("CashLevelText").GetComponent<UnityEngine.UI.Text>().color = choiceTextColor;
                    obj.transform.Find("ChoiceImg").gameObject.SetActive(false);
                }
                obj.transform.SetParent(itemCon.transform);
                obj.transform.localScale = Vector3.one;
                // The id equals the index in withdrawalOpts, which ResetChoiceItem and
                // choiceNumInt rely on.
                obj.AddComponent<CashItem>().id=i;
            }
            
        }
        else {
            // Indexes withdrawalOpts by child position; the counts match here.
            for (int i = 0; i < itemCon.transform.childCount; i++)
            {
                // This refresh path always hides Bg, whatever the type, and then only NewUserTips
                // follows the type.
                itemCon.transform.GetChild(i).transform.Find("Bg").gameObject.SetActive(false);
                itemCon.transform.GetChild(i).transform.Find("CashLevelText").GetComponent<I18nedText>().SetParams(info.wallet.withdrawalOpts[i].amount.ToString() );
                itemCon.transform.GetChild(i).transform.Find("CashLevelText").GetComponent<UnityEngine.UI.Text>().color = noChoiceTextColor;
                itemCon.transform.GetChild(i).transform.Find("ChoiceImg").gameObject.SetActive(false);
                if (info.wallet.withdrawalOpts[i].type == 0)
                {
                    itemCon.transform.GetChild(i).transform.Find("NewUserTips").gameObject.SetActive(false);
                }
                else if (info.wallet.withdrawalOpts[i].type == 1)
                {
                    itemCon.transform.GetChild(i).transform.Find("NewUserTips").gameObject.SetActive(true);
                }
            }
        }
        // Both paths end with the first item selected and choiceNumInt set to 0, so any earlier
        // choice is lost on every refresh.
        itemCon.transform.GetChild(0).transform.Find("Bg").gameObject.SetActive(true);
        itemCon.transform.GetChild(0).transform.Find("CashLevelText").GetComponent<Text>().color = choiceTextColor;
        itemCon.transform.GetChild(0).transform.Find("ChoiceImg").gameObject.SetActive(true);
        choiceNumInt = 0;
    }

    /// <summary>
    /// Only clears the look of the items whose id differs from idNum. It leaves the chosen item's
    /// own highlight untouched and just records the index.
    /// </summary>
    public void ResetChoiceItem(int idNum) {//重设item
        for (int i = 0; i < itemCon.transform.childCount; i++)
        {
            if (itemCon.transform.GetChild(i).GetComponent<CashItem>().id != idNum)
            {
                itemCon.transform.GetChild(i).transform.Find("Bg").gameObject.SetActive(false);
                itemCon.transform.GetChild(i).transform.Find("CashLevelText").GetComponent<Text>().color = noChoiceTextColor;
                itemCon.transform.GetChild(i).transform.Find("ChoiceImg").gameObject.SetActive(false);
            }
        }
        choiceNumInt = idNum;
    }

    private void OnClickAgreeRuleBtn()
    {
        // The active state of the "Right" child is itself the agreement flag that
        // OnClickGetMoneyBtn reads; there is no separate field for it.
        agreeRuleBtn.transform.Find("Right").gameObject.SetActive(!agreeRuleBtn.transform.Find("Right").gameObject.activeSelf);
    }
    private void OnClickHistoryBtn()
    {
        dispatcher.Dispatch(Event_OnClickHistoryBtn);
    }
    private void OnClickGetMoneyBtn()
    {
        if (agreeRuleBtn.transform.Find("Right").gameObject.activeSelf)
        {          
            dispatcher.Dispatch(Event_OnClickGetMoneyBtn);
        }
        else
        {
            Tips("CashUI_Agree");
        }
    }

    /// <summary>
    /// Each call spawns a separate tip under tipsTextCon, so several tips can be on screen at once.
    /// </summary>
    internal void Tips(string key)
    {
        var obj = GameObject.Instantiate(tipsTextFabs);
        obj.GetComponent<I18nedText>().SetMessage(key, null);
        obj.transform.SetParent(tipsTextCon.transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        // iTween calls TipsOver by name on this view's GameObject and passes the tip object, so
        // renaming TipsOver leaves the tips undestroyed.
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(0, 1, 0), "easetype", iTween.EaseType.easeInQuad, "time", 1.2f, "oncomplete", "TipsOver", "oncompleteparams", obj, "oncompletetarget", this.gameObject));
        obj.GetComponent<Animation>().Play();
    }

    void TipsOver(GameObject gameObj)
    {
        GameObject.Destroy(gameObj);
    }

    private void OnClickLookUserRule() {
        dispatcher.Dispatch(Event_OnClickLookUserRule);
    }

    /// <summary>
    /// The amount is read from the model at choiceNumInt, not from the item list. All three fields
    /// are cleared and their placeholders re-enabled, so the form starts empty on each opening.
    /// </summary>
    internal void ShowInputCon(Model model)
    {
        inputInfoCon.SetActive(true);
        inputConNameText.GetComponent<I18nedText>().SetParams(model.wallet.wallet.withdrawalOpts[choiceNumInt].amount);
        zhifubaoInput.transform.Find("Placeholder").GetComponent<Text>().enabled = true;
        zhifubaoInput.GetComponent<InputField>().text = "" ;
        nameInput.transform.Find("Placeholder").GetComponent<Text>().enabled = true;
        nameInput.GetComponent<InputField>().text = "";
        phoneNumInput.transform.Find("Placeholder").GetComponent<Text>().enabled = true;
        phoneNumInput.GetComponent<InputField>().text = "";
    }
    /// <summary>
    /// The checks run in order and the first one that fails shows its tip and stops. Only when all
    /// pass is the send event dispatched. Example: a 10-character phone text passes the empty check
    /// but gets CashUI_TruePhoneNum. Only length is checked, so 11 or more characters of any kind
    /// pass.
    /// </summary>
    private void OnClickSendOrderBtn()
    {
        if (zhifubaoInput.GetComponent<InputField>().text=="")
        {
            Tips("CashUI_PleaseInputzhifubao");
            return;
        }
        else if (nameInput.GetComponent<InputField>().text == "")
        {
            Tips("CashUI_PleaseInputName");
            return;
        }
        else if (phoneNumInput.GetComponent<InputField>().text == "")
        {
            Tips("CashUI_PleaseInputPhoneNum");
            return;
        }
        else if(phoneNumInput.GetComponent<InputField>().text.Length< 11) {
            Tips("CashUI_TruePhoneNum");
            return;
        }
        dispatcher.Dispatch(Event_OnClickSendOrderBtn);
    }

    /// <summary>
    /// InitValue runs again from the model's wallet, so the list is rebuilt if the number of
    /// options changed, and the selection goes back to the first item.
    /// </summary>
    internal void ShowGetMoneySuccCon(PsWithdrawalOrder data,Model model)
    {
        getSuccCon.SetActive(true);
        inputInfoCon.SetActive(false);
        InitValue(model.wallet);
        yourOderNumText.GetComponent<Text>().text = "" + data.id;
        zhifuNumText.GetComponent<I18nedText>().SetParams(data.alipayAccount);
    }

    /// <summary>
    /// An empty order list shows only the no-record text. The content's size and scroll position
    /// are reset only when there are orders.
    /// </summary>
    internal void ShowHistoryCon(ScWithdrawalOrdersHistory payload) {
        historyBg.SetActive(true);
        historyCon.SetActive(true);
        if (payload.orders.Count == 0)
        {//如果还未提现过，显示没有记录
            historyNoTipsText.SetActive(true);
            historyScroll.SetActive(false);
        }
        else {//如果提现过，则显示内容
            historyNoTipsText.SetActive(false);
            historyScroll.SetActive(true);

            // Setting the content's y to 0 scrolls the list back to the top each time it opens.
            Vector3 tempVe3 = historyContent.GetComponent<RectTransform>().localPosition;
            tempVe3.y = 0;
            historyContent.GetComponent<RectTransform>().localPosition = tempVe3;
            Vector2 tempVe2 = historyContent.GetComponent<RectTransform>().sizeDelta;
            // Example: 3 orders give 3*170 + 2*20 = 550. The count-0 case never reaches this, so
            // the (Count-1) term is never negative.
            tempVe2.y = payload.orders.Count*170+(payload.orders.Count-1)*20;
            historyContent.GetComponent<RectTransform>().sizeDelta = tempVe2;

            // With fewer than 3 orders, vertical scrolling is switched off.
            if (payload.orders.Count < 3)
            {//如果记录没到三条则不能滑动
                historyScroll.GetComponent<ScrollRect>().vertical = false;
            }
            else {
                historyScroll.GetComponent<ScrollRect>().vertical = true;
            }

            // The old rows are only destroyed at the end of the frame. The new rows are added
            // after them in the meantime, and the old ones vanish afterwards.
            for (int p = 0; p < historyContent.transform.childCount; p++)
            {
                GameObject.Destroy(historyContent.transform.GetChild(p).gameObject);
            }

            for (int i = 0; i < payload.orders.Count; i++)
            {
                GameObject obj = UnityEngine.GameObject.Instantiate(historyItem);
                obj.transform.parent = historyContent.transform;
                obj.transform.Find("BgUp").Find("OrderNumText").GetComponent<I18nedText>().SetParams(""+ payload.orders[i].id);
                obj.transform.Find("BgDown").Find("DateText").GetComponent<I18nedText>().SetParams("" + payload.orders[i].createdAt);
                obj.transform.Find("BgDown").Find("MoneyNumText").GetComponent<I18nedText>().SetParams("" + payload.orders[i].amount);
                obj.transform.localScale = Vector3.one;
            }
        }

    }
    
    /// <summary>
    /// Hides the panel and its background but keeps the rows. The next ShowHistoryCon replaces
    /// them.
    /// </summary>
    private void CloseHistoryCon() {
        historyBg.SetActive(false);
        historyCon.SetActive(false);
    }
}
