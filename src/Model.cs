/*
 * Central game model: it loads the player's BaseInfo and purchased-skin data from PlayerPrefs JSON
 * on construction, creating defaults when nothing is stored. It then exposes Set/Add/Get wrappers
 * over BaseInfo. Each write goes through a BaseInfo setter, whose save request comes back to
 * SaveBaseInfo, and that method does nothing until InitData sets ifCanSaveBaseInfo. Some wrappers
 * add rules of their own: caps on flip and key counts, and a lazily created nine-slot key box
 * list. Coin, level and mission changes are announced on the injected context dispatcher.
 */
using System;
using System.Collections.Generic;
using LitJson;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using strange.extensions.mediation.impl;


public class Model
{
	public string curBallSkinName;
	public string curBgSkinName;
	public float   victoryFallDistance = 2233.3335f;
	public double  curLevelMaxExp      = 100;
	public bool    isShowMenuTipsUI    = true;
	public int redGift_RemoveBall_OnBatterNum; //红包消球 出生球数量
	public int redGiftState;//是否可以领取红包
	public string redGiftToke_StayTime = "";//红包参数停留时间
	public string redGiftToke_RemoveBall = "";
	public string redGiftUI_OpenState;

	public ScRedPacket_openRedPacket cashInfo;
	public ScRedPacketGetWallet wallet;
	public bool isGameOverToOverUI;
	public Dictionary<int,View> UI_View_Dic = new Dictionary<int, View>();
	
	[Inject(ContextKeys.CONTEXT_DISPATCHER)]
	public IEventDispatcher ContextDispatcher { get; set; }
	/// <summary>
	/// This flag stays false until InitData has loaded or created baseInfo. SaveBaseInfo checks it,
	/// so setter-triggered saves during loading write nothing.
	/// </summary>
	private bool ifCanSaveBaseInfo;

	public BaseInfo baseInfo;
	public SaveBaseInfoData Save_BaseInfo_Data;
	public bool isCanFirstGetWalletInfo = true;
	public SkinData skinData; //购买皮肤的信息
    
    /// <summary>
    /// Loading runs inside the constructor. None of the calls InitData makes use ContextDispatcher,
    /// which property injection can only fill after construction.
    /// </summary>
    public Model()
    {
	    InitData();
    }
    
    public BaseInfo GetBaseInfo()
    {
	    return baseInfo;
    }

    /// <summary>
    /// Sets most persisted properties explicitly, overriding the field initializers for CurExp (100
    /// to 0) and TargetPow (4 to 1). Locale, the volumes and UserId keep their initial values.
    /// </summary>
    public void BaseInfoInit(){
	    baseInfo = new BaseInfo ();
	    baseInfo.ChoiceBallSkin = GameDefManager.INSTANCE.GameOptions.DefaultBallSkin;
	    baseInfo.ChoiceBgSkin = GameDefManager.INSTANCE.GameOptions.DefaultBgSkin;
	    baseInfo.Coin = GameDefManager.INSTANCE.GameOptions.FirstCoin;
	    baseInfo.Gem = GameDefManager.INSTANCE.GameOptions.FirstGem;
	    baseInfo.HighestScore = 0;
	    
	    baseInfo.Level = 1;
	    baseInfo.IsVibrate = true;
	    baseInfo.Score = 0;
	    baseInfo.CurExp = 0;
	    baseInfo.TargetPow = 1;
	    baseInfo.CurBallsInfo = "";
	    baseInfo.Mission = 1;
	    baseInfo.TurnGiftBoxYetTimes = 0;
	    baseInfo.TurnYetTimes = 0;
	    baseInfo.TurnLastFreeTurnTime = 0;
	    baseInfo.PropBall_Bomb = GameDefManager.INSTANCE.GameOptions.BombNum;
	    baseInfo.PropBall_Fuse = GameDefManager.INSTANCE.GameOptions.FuseBallNum;
	    baseInfo.LastLoginDate = 0;
	    baseInfo.IsDroping = false;
	    baseInfo.KeyBoxLevelNumCount = 0;
	    baseInfo.KeyBoxKeyNum = 0;
	    baseInfo.KeyBoxList = new List<KeyBoxItem>();
    }
    public void InitData()
    {
	    // The literal "null" marks absence: a missing key returns it and leads to fresh defaults,
	    // while any other text is mapped by LitJson.
	    string baseString = PlayerPrefs.GetString("BASE_INFO","null");
	    if(baseString == "null")
	    {
		    BaseInfoInit();
	    }
	    else
	    {
		    baseInfo = LitJson.JsonMapper.ToObject<BaseInfo>(baseString);
	    }

	    Debug.Log(string.Format("[Model] Load BASE_INFO \nRaw:{0}\n Decoded:{1}", baseString, baseInfo));
	    
	    // From here on, setter-triggered save requests are written to PlayerPrefs.
	    ifCanSaveBaseInfo = true;
	    
	    // Skin data is written back on both paths, so shop items appended by CheckNewSkin are
	    // stored at once.
	    string skinString = PlayerPrefs.GetString("BUY_SKIN_DATA", "null");
	    if(skinString == "null")
	    {
		    InitShopData();
		    SaveSkinData();
	    }
	    else
	    {
		    skinData = LitJson.JsonMapper.ToObject<SkinData>(skinString);
		    CheckNewSkin();
		    SaveSkinData();
	    }
	    
	    // Names resolve through skinData, so this must follow the skin load. An ID with no
	    // matching entry yields an empty name.
	    curBallSkinName = skinData.GetCurBallName (GetChoiceBallSkin ());
	    curBgSkinName = skinData.GetCurBgname (GetChoiceBgSkin ());
	    
	    
	    // Daily reset: when Util's date number is greater than the stored one, TurnYetTimes
	    // returns to 0 and the new date is recorded. TurnGiftBoxYetTimes is not touched here.
	    if(Util.SpecificDateNum() > GetLastLoginDate())
	    {
		    SetTurnYetTimes(0);
		    SetLastLoginDate(Util.SpecificDateNum());
	    }
	    
	    Debug.Log(string.Format("[Model] Load BUY_SKIN_DATA \nRaw:{0}\n Decoded:{1}", skinString, skinData));
    }

    /// <summary>
    /// Writes the whole BaseInfo as LitJson text under BASE_INFO. BaseInfo setters reach this
    /// through CheckReadySave.
    /// </summary>
    public void SaveBaseInfo()
    {
	    if (ifCanSaveBaseInfo)
	    {
		    Debug.Log("SaveBaseInfo >>>");
		    string jsonData = JsonMapper.ToJson(baseInfo);  
		    PlayerPrefs.SetString("BASE_INFO", jsonData);
		    Debug.Log(string.Format("[Model] BASE_INFO Saved \n{0} \n{1}", baseInfo, jsonData));    
	    }
    }

    /// <summary>
    /// 初始化皮肤信息
    /// </summary>
    private void InitShopData(){
	    // Builds entries in shop definition order. Type 1 goes to the ball list, Type 2 to the
	    // background list, and other types are ignored.
	    skinData = new SkinData ();
	    foreach(ShopItemDef shopItemDef in GameDefManager.INSTANCE.GetShopItemDefs())
	    {
		    if(shopItemDef.Type == 1){
	            skinData.InitBallData(shopItemDef);
		    }
		    else if(shopItemDef.Type == 2){
			    skinData.InitBgData(shopItemDef);
		    }
	    }
    }

    public void SaveSkinData()
    {
	    Debug.Log("皮肤保存成功");
	    // Unlike SaveBaseInfo, this writes with no flag check.
	    string jsonData = JsonMapper.ToJson(skinData);  
	    PlayerPrefs.SetString("BUY_SKIN_DATA", jsonData);
    }

    /// <summary>
    /// 每次打开游戏 检查是否有新皮肤
    /// </summary>
    private void CheckNewSkin(){
	    // Matching is by position, not ID: stored entries are taken to line up with the first
	    // definitions of each type, and definitions past the stored count are appended. For
	    // example, 5 stored ball skins and 7 ball definitions append definitions 5 and 6. When
	    // there are fewer definitions than stored entries, nothing is removed.
	    List<ShopItemDef> ballSkinList = new List<ShopItemDef> ();
	    List<ShopItemDef> bgSkinList = new List<ShopItemDef> ();
	    foreach(ShopItemDef shopItemDef in GameDefManager.INSTANCE.GetShopItemDefs ()){
		    if (shopItemDef.Type == 1) {  //球
			    ballSkinList.Add (shopItemDef);
		    } else if (shopItemDef.Type == 2) {  //背景
			    bgSkinList.Add (shopItemDef);
		    }
	    }

	    if (ballSkinList.Count > skinData.buyBallSkinArr.Count) {
		    for (int i = skinData.buyBallSkinArr.Count; i < ballSkinList.Count; i++) {
			    skinData.InitBallData (ballSkinList[i]);
		    }
	    }

	    if (bgSkinList.Count > skinData.buyBgSkinArr.Count) {
		    for (int i = skinData.buyBgSkinArr.Count; i < bgSkinList.Count; i++) {
			    skinData.InitBgData (bgSkinList[i]);
		    }
	    }
    }

    /// <summary>
    /// Forwards to BaseInfo.UserId, whose setter requests no save.
    /// </summary>
    public long UserId
    {
	    get{ 
		    return baseInfo.UserId;
	    }
	    set{
		    baseInfo.UserId = value;
	    }
    }
    #region::金币
    /// <summary>
    /// Coin changes send "TopUI_UpdateCoinNum" with the new total. The gem methods below send no
    /// event.
    /// </summary>
    public void SetCoin(int coin, string eventString = "")
    {
	    baseInfo.Coin = coin;
	    ContextDispatcher.Dispatch("TopUI_UpdateCoinNum", baseInfo.Coin);
    }

    public void AddCoin(int addCoin, string eventString = "")
    {
	    // The getter and setter run once each, so one save request follows. A negative addNum
	    // subtracts, and the total is not bounded below here.
	    baseInfo.Coin += addCoin;
	    ContextDispatcher.Dispatch("TopUI_UpdateCoinNum", baseInfo.Coin);
    }

    public int GetCoin(string eventString = "")
    {
	    return baseInfo.Coin;
    }

    #endregion
    #region::钻石
    public void SetGem(int gem, string eventString = "")
    {
	    baseInfo.Gem = gem;	    
    }

    public void AddGem(int addGem, string eventString = "")
    {
	    baseInfo.Gem += addGem;
    }

    public int GetGem(string eventString = "")
    {
	    return baseInfo.Gem;
    }

    #endregion
    #region::最高分数
    public void SetHighestScore(int heightestScore, string eventString = "")
    {
	    baseInfo.HighestScore = heightestScore;
    }

    public void AddHighestScore(int addNum, string eventString = "")
    {
	    baseInfo.HighestScore += addNum;
    }

    public int GetHighestScore(string eventString = "")
    {
	    return baseInfo.HighestScore;	    
    }
    #endregion
    #region::玩家等级
    /// <summary>
    /// Every level change, set or add, sends "Player_PlayerLevelChanged" through
    /// OnPlayerLevelChanged, with the whole BaseInfo as payload.
    /// </summary>
    public void SetLevel(int level, string eventString = "")
    {
	    baseInfo.Level = level;
	    OnPlayerLevelChanged();
    }

    public void AddLevel(int addNum, string eventString = "")
    {
	    baseInfo.Level += addNum;
	    OnPlayerLevelChanged();
    }

    public int GetLevel(string eventString = "")
    {
	    return baseInfo.Level;
    }

    private void OnPlayerLevelChanged()
    {
	    ContextDispatcher.Dispatch("Player_PlayerLevelChanged", baseInfo);
    }
    #endregion
    #region::震动开关
	public void SetIsVibrate(bool isVibrate, string eventString = "")
	{
		baseInfo.IsVibrate = isVibrate;
	}

	public bool GetIsVibrate(string eventString = "")
	{
		return baseInfo.IsVibrate;
	}
	#endregion
    #region::当前分数
    public void SetScore(int score, string eventString = "")
    {
	    baseInfo.Score = score;
    }

    public void AddScore(int addNum, string eventString = "")
    {
	    baseInfo.Score += addNum;
    }

    public int GetScore(string eventString = "")
    {
	    return baseInfo.Score;
    }
    #endregion
    #region::经验值
    public void SetCurExp(double curExp, string eventString = "")
    {
	    baseInfo.CurExp = curExp;
    }

    public void AddCurExp(double addNum, string eventString = "")
    {
	    baseInfo.CurExp += addNum;
    }

    public double GetCurExp(string eventString = "")
    {
	    return baseInfo.CurExp;
    }
    #endregion
    #region::目标值
    public void SetTargetPow(int targetPow, string eventString = "")
    {
	    baseInfo.TargetPow = targetPow;
    }

    public void AddTargetPow(int addNum, string eventString = "")
    {
	    baseInfo.TargetPow += addNum;
    }

    /// <summary>
    /// Gets the target pow.
    /// </summary>
    /// <returns>目标值的幂次</returns>
    public int GetTargetPow(string eventString = "")
    {
	    return baseInfo.TargetPow;
    }
    #endregion
    #region::挑战的关卡
    public void SetMission(int mission, string eventString = "")
    {
	    // Mission changes send "Player_MissionLevelChanged" with the whole BaseInfo, in the same
	    // way as level changes.
	    baseInfo.Mission = mission;
	    ContextDispatcher.Dispatch("Player_MissionLevelChanged", baseInfo);
    }

    public void AddMission(int addNum, string eventString = "")
    {
	    baseInfo.Mission += addNum;
	    ContextDispatcher.Dispatch("Player_MissionLevelChanged", baseInfo);
    }
    /// <summary>
    /// Gets the Mission,挑战的关卡
    /// </summary>
    public int GetMission(string evnetString = "")
    {
	    return baseInfo.Mission;
    }
    #endregion

    #region::当前分数球组成的关键信息，主要用于游戏异常断掉后恢复游戏

    /// <summary>
    /// Sets the current balls info,当前分数球组成的关键信息，主要用于游戏异常断掉后恢复游戏
    /// </summary>
    public void SetCurBallsInfo(string curBallsInfo, string evnetString = "")
    {
	    baseInfo.CurBallsInfo = curBallsInfo;
    }

    /// <summary>
    /// Gets the current balls info.
    /// </summary>
    /// <returns>The current balls info.</returns>
    public string GetCurBallsInfo(string evnetString = "")
    {
	    return baseInfo.CurBallsInfo;
    }	    
    #endregion
    #region::(皮肤)球

    /// <summary>
    /// Sets the choice skin index.
    /// </summary>
    /// <param name="choiceSkinBallIndex">Choice skin ball index.</param>
    /// <param name="eventString">Event string.</param>
    public void SetChoiceBallSkin(int choiceSkinBallIndex, string eventString = ""){
	    // The cached image name is refreshed after the index is stored, so curBallSkinName follows
	    // the choice. An ID absent from skinData gives an empty name.
	    baseInfo.ChoiceBallSkin = choiceSkinBallIndex;
	    curBallSkinName = skinData.GetCurBallName (GetChoiceBallSkin ());
    }
    /// <summary>
    /// Gets the index of the choice skin.
    /// </summary>
    /// <returns>The choice skin ball.</returns>
    /// <param name="eventString">Event string.</param>
    public int GetChoiceBallSkin(string eventString = ""){
	    return baseInfo.ChoiceBallSkin;
    }
    #endregion
    #region::(皮肤)背景

    /// <summary>
    /// Sets the choice skin index.
    /// </summary>
    /// <param name="choiceSkinBgIndex">Choice skin index.</param>
    public void SetChoiceBgSkin(int choiceSkinBgIndex, string eventString = ""){
	    // Keeps curBgSkinName in step with the chosen background in the same way.
	    baseInfo.ChoiceBgSkin = choiceSkinBgIndex;
	    curBgSkinName = skinData.GetCurBgname (GetChoiceBgSkin ());
    }

    /// <summary>
    /// Gets the index of the choice skin.
    /// </summary>
    /// <returns>The choice skin bg.</returns>
    /// <param name="eventString">Event string.</param>
    public int GetChoiceBgSkin(string eventString = ""){
	    return baseInfo.ChoiceBgSkin;
    }
    #endregion

    #region::语言

    public void SetLocale(string locale, string eventString = "")
    {
	    // Any string is stored as given. Normalization happens on reading, so GetLocale returns
	    // only the English or the simplified-Chinese code.
	    baseInfo.Locale = locale;
    }

    public string GetLocale(string evnetString = "")
    {
	    return baseInfo.Locale;
    }
    #endregion

    #region::背景音乐BGM音量

    public void SetSoundMusicVolume(double  soundMusicVolume, string eventString = "")
    {
	    // Out-of-range and NaN values are stored as given and clamped to 0..1 when read back.
	    baseInfo.SoundMusicVolume = soundMusicVolume;
    }

    public double  GetSoundMusicVolume(string eventString = "")
    {
	    return baseInfo.SoundMusicVolume;
    }
    #endregion



    #region::音乐音效EFFECT音量

    public void SetSoundEffectVolume(double  soundEffectVolume, string eventString = "")
    {
	    baseInfo.SoundEffectVolume = soundEffectVolume;
    }

    public double  GetSoundEffectVolume(string eventString = "")
    {
	    return baseInfo.SoundEffectVolume;
    }
    #endregion


    #region::翻牌---数据保存
    public void SetTurnGiftBoxYetTimes(int turnGiftBoxYetTimes, string eventString = "")
    {
	    // Caps the value at the configured Turn_GiftBoxMaxTimes; with a maximum of 3, a value of 5
	    // stores 3. There is no lower bound.
	    if (turnGiftBoxYetTimes > GameDefManager.INSTANCE.GameOptions.Turn_GiftBoxMaxTimes)
	    {
		    turnGiftBoxYetTimes = GameDefManager.INSTANCE.GameOptions.Turn_GiftBoxMaxTimes;
	    }
	    baseInfo.TurnGiftBoxYetTimes = turnGiftBoxYetTimes;
    }

    public void AddTurnGiftBoxYetTimes(int addNum, string eventString = "")
    {
	    // The cap is checked against the count before adding. At or above the maximum, the count
	    // is pinned to it and the addition is dropped; below it, the full addition is applied.
	    if (baseInfo.TurnGiftBoxYetTimes >= GameDefManager.INSTANCE.GameOptions.Turn_GiftBoxMaxTimes)
	    {
		    baseInfo.TurnGiftBoxYetTimes = GameDefManager.INSTANCE.GameOptions.Turn_GiftBoxMaxTimes;
		    return;
	    }
	    baseInfo.TurnGiftBoxYetTimes += addNum;
    }

    public int GetTurnGiftBoxYetTimes(string eventString = "")
    {
	    return baseInfo.TurnGiftBoxYetTimes;
    }

    public void SetTurnYetTimes(int turnYetTimes, string eventString = "")
    {
	    // InitData's daily check also sets this to 0.
	    baseInfo.TurnYetTimes = turnYetTimes;
    }

    public void AddTurnYetTimes(int addNum, string eventString = "")
    {
	    baseInfo.TurnYetTimes += addNum;
    }

    public int GetTurnYetTimes(string evnetString = "")
    {
	    return baseInfo.TurnYetTimes;
    }

    /// <summary>
    /// 最后一次免费翻牌时间
    /// </summary>
    public void SetTurnLastFreeTurnTime(int turnLastFreeTurnTime, string eventString = "")
    {
	    baseInfo.TurnLastFreeTurnTime = turnLastFreeTurnTime;
    }

    public int GetTurnLastFreeTurnTime(string evnetString = "")
    {
	    return baseInfo.TurnLastFreeTurnTime;
    }
    #endregion


    #region::球---炸弹

    public void SetPropBall_Bomb(int PropBall_Bomb, string eventString = "")
    {
	    baseInfo.PropBall_Bomb = PropBall_Bomb;
    }

    public void AddPropBall_Bomb(int addNum, string eventString = "")
    {
	    baseInfo.PropBall_Bomb += addNum;
    }

    public int GetPropBall_Bomb(string evnetString = "")
    {
	    return baseInfo.PropBall_Bomb;
    }


    #endregion

    #region::球---引线

    public void SetPropBall_Fuse(int propBall_Fuse, string eventString = "")
    {
	    baseInfo.PropBall_Fuse = propBall_Fuse;
    }

    public void AddPropBall_Fuse(int addNum, string eventString = "")
    {
	    baseInfo.PropBall_Fuse += addNum;
    }

    public int GetPropBall_Fuse(string evnetString = "")
    {
	    return baseInfo.PropBall_Fuse;
    }


    #endregion


    #region::记录最后登录时间

    public void SetLastLoginDate(int lastLoginDate, string eventString = "")
    {
	    baseInfo.LastLoginDate = lastLoginDate;
    }

    public int GetLastLoginDate(string evnetString = "")
    {
	    return baseInfo.LastLoginDate;
    }
    #endregion


    #region::记录是否是掉落当中

    public void SetIsDroping(bool isDroping, string eventString = "")
    {
	    baseInfo.IsDroping = isDroping;
    }

    public bool GetIsDroping(string evnetString = "")
    {
	    return baseInfo.IsDroping;
    }

    #endregion


    #region::钥匙宝箱---每次破掉魔方要+1

    public void SetKeyBoxLevelNumCounte(int keyBoxLevelNumCount, string eventString = "")
    {
	    baseInfo.KeyBoxLevelNumCount = keyBoxLevelNumCount;
    }

    public void AddKeyBoxLevelNumCount(int addNum, string eventString = "")
    {
	    baseInfo.KeyBoxLevelNumCount += addNum;
    }

    public int GetKeyBoxLevelNumCount(string evnetString = "")
    {
	    return baseInfo.KeyBoxLevelNumCount;
    }
    #endregion

    #region::钥匙数量
    public void SetKeyBoxKeyNum(int keyBoxKeyNum, string eventString = "")
    {
	    // Caps at 3, so 5 stores 3. Values below 0 are stored as given.
	    if (keyBoxKeyNum > 3)
	    {
		    keyBoxKeyNum = 3;
	    }
	    baseInfo.KeyBoxKeyNum = keyBoxKeyNum;
    }

    public void AddKeyBoxKeyNum(int addNum, string eventString = "")
    {
	    // An increase is dropped when the count is already above 3, and SetKeyBoxKeyNum keeps the
	    // sum at 3 or below; a decrease is dropped at 0 or below, but one large decrease can still
	    // go negative.
	    if ((addNum > 0 && baseInfo.KeyBoxKeyNum > 3) || (addNum < 0 && baseInfo.KeyBoxKeyNum <= 0))
	    {
		    addNum = 0;
	    }
	    SetKeyBoxKeyNum(baseInfo.KeyBoxKeyNum + addNum, eventString);
    }

    public int GetKeyBoxKeyNum(string evnetString = "")
    {
	    return baseInfo.KeyBoxKeyNum;
    }
    #endregion


    #region::钥匙宝箱列表
    public void SetKeyBoxList(int index, KeyBoxItem item, string eventString = "")
    {
	    // An empty list is first filled with nine default items so that indexes 0 to 8 exist. An
	    // index outside the list makes the List indexer throw. The assignment goes through the
	    // getter, so it requests no save of its own.
	    if (baseInfo.KeyBoxList.Count == 0)
	    {
		    for (int i = 0; i < 9; i++)
		    {
			    KeyBoxItem keyBoxItem = new KeyBoxItem();
			    baseInfo.KeyBoxList.Add(keyBoxItem);
		    }
	    }
	    baseInfo.KeyBoxList[index] = item;
    }

    public void SetNewKeyBoxList(string eventString = "")
    {
	    // The setter requests a save while this list is still empty. The nine items added
	    // afterwards request none.
	    baseInfo.KeyBoxList = new List<KeyBoxItem>();
	    for (int i = 0; i < 9; i++)
	    {
		    KeyBoxItem keyBoxItem = new KeyBoxItem();
		    baseInfo.KeyBoxList.Add(keyBoxItem);
	    }
    }

    public List<KeyBoxItem> GetKeyBoxList(string evnetString = "")
    {
	    // Creates the same nine default items as SetKeyBoxList and returns the live list, so
	    // changes a caller makes act on BaseInfo directly.
	    if (baseInfo.KeyBoxList.Count == 0)
	    {
		    for (int i = 0; i < 9; i++)
		    {
			    KeyBoxItem keyBoxItem = new KeyBoxItem();
			    baseInfo.KeyBoxList.Add(keyBoxItem);
		    }
	    }
	    return baseInfo.KeyBoxList;

    }
    #endregion


}
