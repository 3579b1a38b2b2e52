/*
 * Mediates the cash panel. On register it initialises the CashUIView, records it in the model's
 * view dictionary, and wires listeners. Events on the view's dispatcher are user actions: they
 * either act on the view directly or dispatch UIController_Cash_* requests on the mediator's
 * dispatcher. Other UIController_Cash_* events heard there are routed to the view's success, error
 * and history displays.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class CashUIMediator : EventMediator
{
	
	[Inject]
	public CashUIView view { get; set; }

	[Inject]
    public Model model { get; set; }

    //这个方法在MVC创建完成后调用
    public override void OnRegister()
	{
		view.Init();
        model.UI_View_Dic.Add(UIName.CashUI, view);
		// These listeners hang off the view's own dispatcher. The three added below listen on the
		// mediator's dispatcher instead.
		view.dispatcher.AddListener("Event_OnClickCloseBtn", OnClickCloseBtn);
		view.dispatcher.AddListener("Event_ResetInfo", ResetInfo);
		view.dispatcher.AddListener("Event_OnClickHistoryBtn", OnClickHistoryBtn);
		view.dispatcher.AddListener("Event_OnClickGetMoneyBtn", OnClickGetMoneyBtn);
        view.dispatcher.AddListener("Event_OnClickLookUserRule", OnClickLookUserRule);
		view.dispatcher.AddListener("Event_OnClickSendOrderBtn", Event_OnClickSendOrderBtn);

        dispatcher.AddListener("UIController_Cash_GetMoneyBackSuccToCashUI", GetMoneyBackSuccToCashUI);
		dispatcher.AddListener("UIController_Cash_GetMoneyBackInfoError", GetMoneyBackInfoError);
        dispatcher.AddListener("UIController_Cash_GetCashHistoryBack_ToView", GetCashHistoryBack);

    }


	private void OnClickCloseBtn(){
		view.ShowVisible(false);
    }

	private void ResetInfo(){
		// Refreshes the view from the wallet currently held in the model.
		view.InitValue(model.wallet);
	}

	private void OnClickHistoryBtn(){
		dispatcher.Dispatch("UIController_Cash_GetCashHistory");
    }

	private void OnClickGetMoneyBtn(){
		// Input is shown only when the balance covers the amount of the option at
		// view.choiceNumInt. For example, a balance of 5 against a chosen amount of 10 shows the
		// no-money tip and returns.
		if (model.wallet.wallet.balance < model.wallet.wallet.withdrawalOpts[view.choiceNumInt].amount)
		{
			view.Tips("TopUI_TipsNoMoney");
            return;
		}
		view.ShowInputCon(model);

	}

	private void OnClickLookUserRule(){
        UnityEngine.Application.OpenURL("http://cdn.example/notice/notice.html");
    }

    private void Event_OnClickSendOrderBtn()
    {
        // The request takes the amount from the currently chosen option and the text from the
        // three input fields, then goes out as the payload of UIController_Cash_SendUserInfo.
        CsRedPacketWithdraw csRedPacketWithdraw = new CsRedPacketWithdraw();
		csRedPacketWithdraw.amount = model.wallet.wallet.withdrawalOpts[view.choiceNumInt].amount;
		csRedPacketWithdraw.alipayAccount = view.zhifubaoInput.GetComponent<InputField>().text;
        csRedPacketWithdraw.realName = view.nameInput.GetComponent<InputField>().text;
        csRedPacketWithdraw.mobilePhone = view.phoneNumInput.GetComponent<InputField>().text;
		dispatcher.Dispatch("UIController_Cash_SendUserInfo", csRedPacketWithdraw);
    }

	private void GetMoneyBackSuccToCashUI(IEvent e){
		// The as cast yields null for a payload of another type, while the history handler below
		// uses a direct cast, which throws instead.
		PsWithdrawalOrder psWithdrawalOrder =  e.data as PsWithdrawalOrder;
		view.ShowGetMoneySuccCon(psWithdrawalOrder, model);
    }

	private void GetMoneyBackInfoError()
    {
		view.Tips("CashUI_InfoErrorServiceBack");
    }

	private void GetCashHistoryBack(IEvent e){
		// The payload must be a ScWithdrawalOrdersHistory; a direct cast of any other type throws
		// InvalidCastException.
		ScWithdrawalOrdersHistory data =  (ScWithdrawalOrdersHistory)e.data;
		view.ShowHistoryCon(data);
    }

}
