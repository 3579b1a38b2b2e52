/*
 * Builds request payloads and hands them to the injected IGameHttpService, which looks up each
 * payload's opcode by its runtime type. Sign-in is the only request sent without an access token.
 * Every other method returns silently while AccessTokenHolder.AccessToken is null or empty, so
 * nothing else goes out until a sign-in reply has been handled. RedGiftState holds the red-packet
 * type numbers that GetRedGiftReceiveInfo branches on.
 */
using System;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

/// <summary>
/// RemoveBall and StayTime match the redPacketType values 1 and 2 documented on
/// CsRedPacketGetRedPacketState.
/// </summary>
public class RedGiftState
{    
	public static readonly int RemoveBall = 1;
    public static readonly int StayTime = 2;


    public static readonly String OpenState = "Open";
	public static readonly String GetState = "Get";
  
}

public class Ball2kMessageSender
{
	[Inject]
	public IGameHttpService HttpService
	{
		get;
		set;
	}

	/// <summary>
	/// Both arguments are overwritten, so callers cannot choose either value: providerId becomes
	/// "21" on iPhone and "20" on any other platform, and providerUserId becomes the device's
	/// unique identifier.
	/// </summary>
	public void CsAccountSignInSocial(string providerId , string  providerUserId)
	{
		// android 20
		// ios 21

		if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
		{
			providerId = "21";
		}else if (UnityEngine.Application.platform == RuntimePlatform.Android) {
			
			providerId = "20";
		} else {
			providerId = "20";
		}
		providerUserId = SystemInfo.deviceUniqueIdentifier;
		CsAccountSignInSocial payload = new CsAccountSignInSocial();
		payload.providerId = providerId;
		payload.providerUserId = providerUserId;
		HttpService.SendMessage(payload);
	}

	public void CsSystem_keep_alive(string clientTimeMillis ,string pingTimeMillis)
	{
		if(string.IsNullOrEmpty(AccessTokenHolder.AccessToken))
		{
			return;
		}
		CsSystem_keep_alive payload = new CsSystem_keep_alive();
		payload.clientTimeMillis = clientTimeMillis;
		payload.pingTimeMillis = pingTimeMillis;
		HttpService.SendMessage(payload);
	}

	public void CsRedPacketGetWallet()
	{
		if(string.IsNullOrEmpty(AccessTokenHolder.AccessToken))
		{
			return;
		}
		CsRedPacketGetWallet payload = new CsRedPacketGetWallet();
		HttpService.SendMessage(payload);
	}


	/// <summary>
	/// Also returns without sending on iPhone unless isIosShowRedGift is set. The parameter depends
	/// on type: GetRedGiftReceiveInfo(1, 7) sends redPacketParam 7, type 2 always sends 100
	/// whatever OnBatterNum is, and any other type sends 0.
	/// </summary>
	public void GetRedGiftReceiveInfo(int type , int OnBatterNum = 0)
	{
		if(string.IsNullOrEmpty(AccessTokenHolder.AccessToken))
		{
			return;
		}

		if(UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer && GameSignalManager.getInstance().isIosShowRedGift == false) 
		{
			return;
		}

		CsRedPacketGetRedPacketState payload = new CsRedPacketGetRedPacketState();
		payload.redPacketType = type;

		if(type == RedGiftState.RemoveBall)
		{
			payload.redPacketParam = OnBatterNum;
		}else if(type == RedGiftState.StayTime)
		{
			payload.redPacketParam = 100;
		}



		HttpService.SendMessage(payload);
	}


	/// <summary>
	/// isGiveUp is copied unchanged into giveUpFlag, with 0 as the default.
	/// </summary>
	public void SengRedPacket_openRedPacket(string redPacketToken , int isGiveUp = 0)
	{
		if(string.IsNullOrEmpty(AccessTokenHolder.AccessToken))
		{
			return;
		}
		CsRedPacket_openRedPacket payload = new CsRedPacket_openRedPacket();
		payload.redPacketToken = redPacketToken;
		payload.giveUpFlag = isGiveUp;

		HttpService.SendMessage(payload);
	}

	/// <summary>
	/// Builds a report payload and sends it; a null value becomes the result of
	/// NullSafeToString.
	/// </summary>
	public void SendSystemClientReport(string key, object value, object value2 = null, object value3 = null, object value4 = null, object value5 = null)
	{
		if(string.IsNullOrEmpty(AccessTokenHolder.AccessToken))
		{
			return;
		}
		var payload = new CsSystemClientReport();
		payload.key = key;
		payload.value = value.NullSafeToString();
		payload.value2 = value2.NullSafeToString();
		payload.value3 = value3.NullSafeToString();
		payload.value4 = value4.NullSafeToString();
		payload.value5 = value5.NullSafeToString();
		HttpService.SendMessage(payload);
	}


	/// <summary>
	/// Sends the caller's message as given, with no checks on its fields.
	/// </summary>
	public void Cs_redPacket_withdraw(CsRedPacketWithdraw message)
	{
		if(string.IsNullOrEmpty(AccessTokenHolder.AccessToken))
		{
			return;
		}
		HttpService.SendMessage(message);
	}

	public void CsGetCashHistory()
	{
		if(string.IsNullOrEmpty(AccessTokenHolder.AccessToken))
		{
			return;
		}
		CsWithdrawalOrdersHistory history = new CsWithdrawalOrdersHistory();
		HttpService.SendMessage(history);
	}


	/// <summary>
	/// The request is registered under the system_getGameOptionValue opcode, and its reply reaches
	/// Ball2kMessageHandler.ScSystem_VersionController.
	/// </summary>
	public void CsSystem_VersionController(string appVersion , string optionId)
	{
		if(string.IsNullOrEmpty(AccessTokenHolder.AccessToken))
		{
			return;
		}
		CsSystem_VersionController message = new CsSystem_VersionController();
		message.appVersion = appVersion;
		message.optionId = optionId;

		HttpService.SendMessage(message);

	}

}
