/*
 * String keys for the event dispatcher, grouped by the part of the game that sends or listens for
 * them, plus one static save flag. The type sits in the global namespace, so in these files the
 * name Application resolves to this class and not to UnityEngine.Application, which the using
 * directive also brings in. Senders and listeners match only on the string value, so two constants
 * with equal values would act as one event, while a constant's name plays no part at runtime.
 */
using UnityEngine;

public class Application
{
    /// <summary>
    /// Static and mutable, so every reader and writer shares one value for the whole run; it starts
    /// false.
    /// </summary>
    public static bool ifDisPatchSaveData = false;
    public const string Data_LocalSave = "Data_LocalSave";

    public const string Meun_Command = "Meun_Command";
    public const string Menu_MoveToOtherScreen = "Menu_MoveToOtherScreen";
    public const string Menu_StartGame = "Menu_StartGame";
    public const string Menu_UpdateLevelShow = "Menu_UpdateLevelShow";
    public const string Menu_UpdateCurScore = "Menu_UpdateCurScore";
    public const string Menu_UpdateBestScore = "Menu_UpdateBestScore";
    /// <summary>
    /// The dispatched value differs from the constant's name: Menu_OnUseBomb carries
    /// "Menu_ClickBombBtn", so listeners must subscribe through the constant and not through a
    /// string built from its name.
    /// </summary>
    public const string Menu_OnUseBomb = "Menu_ClickBombBtn";
    /// <summary>
    /// Same pattern: Menu_OnUseRandomBall carries "Menu_ClickRandomBallBtn".
    /// </summary>
    public const string Menu_OnUseRandomBall = "Menu_ClickRandomBallBtn";
    public const string Menu_ShowTipsUI = "Menu_ShowTipsUI";
    public const string Menu_ResetBombData = "Menu_ResetBombData";
    public const string Menu_ResetRandomBallData = "Menu_ResetRandomBallData";
    public const string Menu_RedGiftReceiveInfoBack = "Menu_RedGiftReceiveInfoBack";
    public const string Menu_ResetMoneyText = "Menu_ResetMoneyText";

    public const string Menu_CheckAgain_flyRedGift = "Menu_CheckAgain_flyRedGift";

    public const string Menu_ShowKeyBoxIcon = "Menu_ShowKeyBoxIcon";
    public const string Menu_FlyKeyBoxIcon = "Menu_FlyKeyBoxIcon";
	public const string Menu_Open_IosRedGift = "Menu_Open_IosRedGift";

    public const string OverUI_Command = "OverUI_Command";
    public const string OverUI_OverToOtherScreen = "OverUI_OverToOtherScreen";
    public const string OverUI_RestGame = "OverUI_RestGame";
    public const string OverUI_ContinueGame = "OverUI_ContinueGame";

    public const string UIController_Command = "UIController_Command";
    public const string UIController_ToOtherScreen = "UIController_ToOtherScreen";
    public const string UIController_MenuTipsUIShow = "UIController_MenuTipsUIShow";

    /// <summary>
    /// Keys in request and reply pairs: in UICommand the Get or Send key of each pair calls the
    /// message sender, and the matching Back key carries the reply data back into the model.
    /// </summary>
    public const string UIController_GetRedGiftReceiveInfo = "UIController_GetRedGiftReceiveInfo";
    public const string UIController_BackRedGiftReceiveInfo = "UIController_BackRedGiftReceiveInfo";
    public const string UIController_Send_redPacket_openRedPacket = "UIController_Send_redPacket_openRedPacket";
    public const string UIController_Back_redPacket_openRedPacket = "UIController_Back_redPacket_openRedPacket";

    public const string UIController_Send_RedPacketGetWallet = "UIController_Send_RedPacketGetWallet";
    public const string UIController_Back_RedPacketGetWallet = "UIController_Back_RedPacketGetWallet";

    /// <summary>
    /// UIController_Cash_GetMoneyBack is the reply to Cash_SendUserInfo in UICommand;
    /// GetMoneyBackSuccToCashUI then passes the withdrawal order on to the cash screen.
    /// </summary>
    public const string UIController_Cash_SendUserInfo = "UIController_Cash_SendUserInfo";
    public const string UIController_Cash_GetMoneyBack = "UIController_Cash_GetMoneyBack";
    public const string UIController_Cash_GetMoneyBackInfoError = "UIController_Cash_GetMoneyBackInfoError";
    public const string UIController_Cash_GetMoneyBackSuccToCashUI = "UIController_Cash_GetMoneyBackSuccToCashUI";

    /// <summary>
    /// The history flow runs in three steps: GetCashHistory sends the request, _Back receives the
    /// reply, and _BackToView hands that reply to the view unchanged.
    /// </summary>
    public const string UIController_Cash_GetCashHistory = "UIController_Cash_GetCashHistory";
    public const string UIController_Cash_GetCashHistory_Back = "UIController_Cash_GetCashHistory_Back";
    public const string UIController_Cash_GetCashHistoryBack_ToView = "UIController_Cash_GetCashHistoryBack_ToView";

    /// <summary>
    /// Dispatched with a version-control reply; UICommand may raise Menu_Open_IosRedGift in
    /// response.
    /// </summary>
    public const string UIController_VersionController = "UIController_VersionController";

    public const string LevelUpUI_Command = "LevelUpUI_Command";
    public const string TopUI_Command = "TopUI_Command";
    public const string TopUI_UpdateCoinNum = "TopUI_UpdateCoinNum";
    public const string TopUI_Command_FlyEffect = "TopUI_Command_FlyEffect";
    public const string TopUI_FlyEffect = "TopUI_FlyEffect";
    /// <summary>
    /// TipsUI_Tips carries "TopUI_Tips", a value under the top bar's prefix rather than its own.
    /// </summary>
    public const string TipsUI_Tips = "TopUI_Tips";
    public const string ShopUI_Command = "ShopUI_Command";
    public const string ShopUI_ToOtherScreen = "ShopUI_ToOtherScreen";


    public const string MainGame_GameStart = "MainGame_GameStart";
    public const string MainGame_Reset = "MainGame_Reset";
    public const string MainGame_ChangeBallSkin = "MainGame_ChangeBallSkin";
    public const string MainGame_ReplaceBgSkin = "MainGame_ReplaceBgSkin";
    public const string MainGame_ClearBatterNum = "MainGame_ClearBatterNum";

    public const string Setting_Command = "Setting_Command";
    /// <summary>
    /// Setting_GetItemValuesReq carries "Setting_GetItemValues", without the Req suffix.
    /// </summary>
    public const string Setting_GetItemValuesReq = "Setting_GetItemValues";
    public const string Setting_SetItemValueReq = "Setting_SetItemValueReq";
    public const string Setting_ItemValues = "Setting_ItemValues";
    public const string Setting_ItemValueUpdated = "Setting_ItemValueUpdated";
    public const string Setting_LocaleChanged = "Setting_LocaleChanged";

    public const string LevelUpUI_LevelUpToOtherScreen = "LevelUpUI_LevelUpToOtherScreen";

    public const string Player_PlayerLevelChanged = "Player_PlayerLevelChanged";
    public const string Player_MissionLevelChanged = "Player_MissionLevelChanged";

    public const string Ads_CommonEvent = "Ads_CommonEvent";
    public const string Clear_CreatBallNum = "Clear_CreatBallNum";
    public const string GlobalChangeGlobalLight = "GlobalChangeGlobalLight";
}
