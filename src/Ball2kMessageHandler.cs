/*
 * Turns decoded server replies into app events. After injection, Initialize subscribes one method
 * per message type on the message dispatcher that the HTTP service dispatches into. Each method
 * casts the event data to its reply class, logs it and re-dispatches it under a string event name
 * on the context dispatcher. The sign-in reply is the one that changes shared state: it stores the
 * access token that Ball2kMessageSender checks before its other requests, records the user id in
 * Model, then asks for the wallet.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

public class Ball2kMessageHandler
{
	[Inject]
	public Model Model
	{
		get;
		set;
	}

	[Inject(ContextKeys.CONTEXT_DISPATCHER)]
	public IEventDispatcher ContextDispatcher
	{
		get;
		set;
	}

	[Inject(Ball2kContextKeys.MESSAGE_DISPATCHER)]
	public IEventDispatcher MessageDispatcher
	{
		get;
		set;
	}

	/// <summary>
	/// Runs after injection, so MessageDispatcher is already set; replies dispatched before a
	/// handler instance exists find none of these listeners.
	/// </summary>
	[PostConstruct]
	public void Initialize()
	{
		MessageDispatcher.AddListener(MessageType.account_sign_in_social, account_sign_in_social);
		MessageDispatcher.AddListener(MessageType.system_keep_alive, system_keep_alive);

		MessageDispatcher.AddListener(MessageType.system_error, system_error);
		MessageDispatcher.AddListener(MessageType.redPacket_getWallet, redPacket_getWallet);
		MessageDispatcher.AddListener(MessageType.redPacket_getRedPacketState, redPacket_getRedPacketState);
		MessageDispatcher.AddListener(MessageType.redPacket_openRedPacket, redPacket_openRedPacket);

		MessageDispatcher.AddListener(MessageType.redPacket_withdraw, redPacket_withdraw);
		MessageDispatcher.AddListener(MessageType.redPacket_getWithdrawalOrders, ScWithdrawalOrdersHistory);
		MessageDispatcher.AddListener(MessageType.system_getGameOptionValue, ScSystem_VersionController);
	}

	private void account_sign_in_social(IEvent e)
	{
		ScAccountSignInSocial data = e.data as ScAccountSignInSocial;
		Debug.LogFormat("[NetMessage] 登陆成功 {0}", data.userId);
		// Must come before the wallet dispatch below, because every sender method except sign-in
		// returns without sending while the token is null or empty.
		AccessTokenHolder.AccessToken = data.accessToken;

		Model.UserId = data.userId.ConvertTo<long>();

		ContextDispatcher.Dispatch("UIController_Send_RedPacketGetWallet");
	}

	private void system_keep_alive(IEvent e)
	{
		ScSystem_keep_alive data = e.data as ScSystem_keep_alive;
		Debug.LogFormat("[NetMessage] 心跳返回 {0}", data);
	}

	private void system_error(IEvent e)
	{
		ScSystemError data = e.data as ScSystemError;
		Debug.LogFormat("[NetMessage] 系统错误 {0}", data);

		// The code is compared as text, so the error code must arrive as the string 103021; any
		// other code is only logged.
		if (data.code == 103021.ToString()) {
			ContextDispatcher.Dispatch("UIController_Cash_GetMoneyBackInfoError");
		}

	}

	private void redPacket_getWallet(IEvent e)
	{
		ScRedPacketGetWallet data = e.data as ScRedPacketGetWallet;
		Debug.LogFormat("[NetMessage] 钱包信息 {0}", data);
		ContextDispatcher.Dispatch("UIController_Back_RedPacketGetWallet", data);


	}

	private void redPacket_getRedPacketState(IEvent e)
	{
		ScRedPacketGetRedPacketState data = e.data as ScRedPacketGetRedPacketState;
		Debug.LogFormat("[NetMessage] 红包领取信息 {0}", data);


		ContextDispatcher.Dispatch("UIController_BackRedGiftReceiveInfo", data);

	}

	private void redPacket_openRedPacket(IEvent e)
	{
		ScRedPacket_openRedPacket data = e.data as ScRedPacket_openRedPacket;	
		Debug.LogFormat("[NetMessage] 打开红包信息 {0}", data);


		ContextDispatcher.Dispatch("UIController_Back_redPacket_openRedPacket", data);


		// Cleared on every open-packet reply, whatever its resultCode or giveUpFlag, and only
		// after the UI has been handed the reply.
		Model.redGiftToke_StayTime = "";
		ContextDispatcher.Dispatch("Menu_RedGiftReceiveInfoBack", 1);
	}

	private void redPacket_withdraw(IEvent e)
	{
		ScRedPacketWithdraw data = e.data as ScRedPacketWithdraw;
		Debug.LogFormat("[NetMessage] 提现消息返回 {0}", data);

		ContextDispatcher.Dispatch("UIController_Cash_GetMoneyBack", data);
	}

	private void ScWithdrawalOrdersHistory(IEvent e)
	{
		ScWithdrawalOrdersHistory data = e.data as ScWithdrawalOrdersHistory;
		Debug.LogFormat("[NetMessage] 提现历史记录返回 {0}", data);

		ContextDispatcher.Dispatch("UIController_Cash_GetCashHistory_Back", data);
	}

	private void ScSystem_VersionController(IEvent e)
	{
		ScSystem_VersionController data = e.data as ScSystem_VersionController;
		Debug.LogFormat("[NetMessage] 版本控制返回 {0}", data);

		ContextDispatcher.Dispatch("UIController_VersionController", data);
	}
}
