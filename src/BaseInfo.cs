/*
 * Holds the player's persistent state: currency, skins, scores, level and experience, settings,
 * flip counters, prop balls and key boxes. Each setter except UserId's calls CheckReadySave. When
 * Application.ifDisPatchSaveData is set, that call asks the Model from the injection binder to
 * serialize the whole object, so one assignment rewrites every field at once. Model creates and
 * owns the instance, either fresh or mapped by LitJson from stored JSON, and reaches it through
 * its Set/Add/Get wrappers. Locale and the two volumes are normalized when read, not when written.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 玩家基本信息，记录比较常用且持久化保存的数据；
/// 主要包括：金币，钻石，玩家最高得分，球皮肤，当前分数组成信息等
/// </summary>
public class BaseInfo
{

    public int Coin {
		get {
			return coinNum;
		} 
		set {
			if (value > int.MaxValue) {
				value = int.MaxValue;
			}
			coinNum = value;
			CheckReadySave ();
		}
	}

	public int Gem {
		get {
			return gemNum;
		} 
		set {
			if (value > int.MaxValue) {
				value = int.MaxValue;
			}
			gemNum = value;
			CheckReadySave ();
		}
	}

    /// <summary>
    /// These initializers read the game options, so GameDefManager.INSTANCE must be available
    /// before any BaseInfo is constructed.
    /// </summary>
    private int coinNum = GameDefManager.INSTANCE.GameOptions.FirstCoin; 
    private int gemNum  = GameDefManager.INSTANCE.GameOptions.FirstGem;
	/// <summary>
	/// The user identifier.在线用户标识
	/// </summary>
	private long userId;
    /// <summary>
    /// Unlike the other properties, setting UserId requests no save; the new value is written only
    /// when a later setter or SaveBaseInfo serializes the object.
    /// </summary>
    public long UserId
    {
        get { return userId; }
        set { userId = value; }
    }

    #region::存储皮肤
    

    /// <summary>
    /// The choice ball skin index.
    /// </summary>
    public int ChoiceBallSkin
    {
        get{
            return choiceSkinBallIndex;
        }
        set{
            choiceSkinBallIndex = value;
            CheckReadySave();
        }
    }

    private int choiceSkinBallIndex = GameDefManager.INSTANCE.GameOptions.DefaultBallSkin;

    #endregion



    #region::存储皮肤  背景
    /// <summary>
    /// The choice background skin index.
    /// </summary>
    public int ChoiceBgSkin
    {
        get{
            return choiceSkinBgIndex;
        }
        set{
            choiceSkinBgIndex = value;
            CheckReadySave();
        }
    }

    private int choiceSkinBgIndex = GameDefManager.INSTANCE.GameOptions.DefaultBgSkin;
	#endregion
	
	/// <summary>
	/// 最高得分
	/// </summary>
	private int highestScore;

	public int HighestScore
    {
        get{
            return highestScore;
        }
        set{
            highestScore = value;
            CheckReadySave();
        }
    }
    
    private int level = 1;
    public int Level
    {
	    get{
		    return level;
	    }
	    set{
		    level = value;
		    CheckReadySave();
	    }
    }

	/// <summary>
	/// The is vibrate,是否打开震动
	/// </summary>
	private bool isVibrate = true;
	public bool IsVibrate
	{
		get{
			return isVibrate;
		}
		set{
			isVibrate = value;
			CheckReadySave();
		}
	}

    private string _locale;

    /// <summary>
    /// Gets or sets the locale.语言
    /// </summary>
    /// <value>The locale.</value>
    public string Locale
    {
            // Reading normalizes the stored value and keeps it, without saving. Anything other
            // than the English or simplified-Chinese code, null included, becomes simplified
            // Chinese.
            get
            {
                _locale = ReviseLocale(_locale);
                return _locale;
            }
            set
            {
                _locale = value;
                CheckReadySave();
            }
    }


    public double SoundMusicVolume
    {
        get
        {
            // Reading replaces the stored volume with its clamped form, and this triggers no save.
            _soundMusicVolume = ReviseVolume(_soundMusicVolume);
            return _soundMusicVolume;
        }
        set
        {
            _soundMusicVolume = value;
            CheckReadySave();
        }
    }

    public double SoundEffectVolume
    {
        get
        {
            _soundEffectVolume = ReviseVolume(_soundEffectVolume);
            return _soundEffectVolume;
        }
        set
        {
            _soundEffectVolume    = value;
            CheckReadySave();
        }
    }

    private string ReviseLocale(string value)
    {
        return (global::Locale.ENGLISH.Equals(value) || global::Locale.SIMPLIFIED_CHINESE.Equals(value)) ? value:global::Locale.SIMPLIFIED_CHINESE;
    }

    /// <summary>
    /// Both volumes start at 0.5 until they are set or loaded.
    /// </summary>
    private double _soundMusicVolume = 0.5;
    private double _soundEffectVolume = 0.5;
   

    /// <summary>
    /// NaN becomes 0, then the value is clamped through a float. For example, 1.7 gives 1, -0.2
    /// gives 0, and 0.3 comes back as the nearest float widened to double.
    /// </summary>
    private double ReviseVolume(double value)
    {
        if (double.IsNaN(value))
        {
            value = 0;
        }
        //限定volume 在0-1之间
        value = Mathf.Clamp01((float) value);
        return value;
    }

	/// <summary>
	/// The current score.当前分数
	/// </summary>
	private int score;

	public int Score
	{
		get{
			return score;
		}
		set{
			score = value;
			CheckReadySave();
		}
	}

	/// <summary>
	/// 当前已过等级的经验总值
	/// </summary>
	private double  curExp = 100;
	public double  CurExp
	{
		get{
			return curExp;
		}
		set{
			curExp = value;
			CheckReadySave();
		}
	}

	/// <summary>
	/// 目标值
	/// </summary>
	private int targetPow = 4;

	public int TargetPow
	{
		get{
			return targetPow;
		}
		set{
			targetPow = value;
			CheckReadySave();
		}
	}

	private int mission = 1;

	/// <summary>
	/// 挑战的关卡
	/// </summary>
	public int Mission
	{
		get{
			return mission;
		}
		set{
			mission = value;
			CheckReadySave();
		}
	}

	#region::球信息
		
	private string curBallsInfo = ""; 

	/// <summary>
	/// 当前分数球组成的关键信息，主要用于游戏异常断掉后恢复游戏
	/// </summary>
	public string CurBallsInfo
	{
		get{
			return curBallsInfo;
		}
		set{
			curBallsInfo = value;
			CheckReadySave();
		}
	}
	#endregion

	#region::翻牌---数据保存
	/// <summary>
	/// 当前时间段内，翻出来的次数
	/// </summary>
	private int   turnGiftBoxYetTimes;

	public int TurnGiftBoxYetTimes
	{
		get{
			return turnGiftBoxYetTimes;
		}
		set{
			turnGiftBoxYetTimes = value;
			CheckReadySave();
		}
	}
	private int   turnYetTimes;

	public int TurnYetTimes
	{
		get{
			return turnYetTimes;
		}
		set{
			turnYetTimes = value;
			CheckReadySave();
		}
	}

	/// <summary>
	/// 最后一次免费翻牌时间
	/// </summary>
	private int   turnLastFreeTurnTime;

	public int TurnLastFreeTurnTime
	{
		get{
			return turnLastFreeTurnTime;
		}
		set{
			turnLastFreeTurnTime = value;
			CheckReadySave();
		}
	}
	#endregion

	#region::球---道具

	private int propBall_Bomb = GameDefManager.INSTANCE.GameOptions.BombNum;

	public int PropBall_Bomb {
		get {
			return propBall_Bomb;
		} 
		set {
			propBall_Bomb = value;
			CheckReadySave ();
		}
	}

	private int propBall_Fuse = GameDefManager.INSTANCE.GameOptions.FuseBallNum;

	public int PropBall_Fuse {
		get {
			return propBall_Fuse;
		} 
		set {
			propBall_Fuse = value;
			CheckReadySave ();
		}
	}

	#endregion

	#region::记录最后登录时间

	/// <summary>
	/// Model.InitData compares this with Util's date number to decide whether the daily flip count
	/// is reset.
	/// </summary>
	private int lastLoginDate;

	public int LastLoginDate
	{
		get{ 
			return lastLoginDate;
		}
		set{
			lastLoginDate = value;
			CheckReadySave ();
		}
	}


	#endregion

	#region::记录是否是掉落当中

	private bool isDroping = false;
	public bool IsDroping
	{
		get{
			return isDroping;
		}
		set{
			isDroping = value;
			CheckReadySave ();
		}
	}
	#endregion

	#region::钥匙宝箱---每次破掉魔方要+1
	private int keyBoxLevelNumCount = 0; 

	public int KeyBoxLevelNumCount
	{
		get{
			return keyBoxLevelNumCount;
		}
		set{
			keyBoxLevelNumCount = value;
			CheckReadySave();
		}
	}
	#endregion

	#region::钥匙数量
	private int keyBoxKeyNum = 0;

	public int KeyBoxKeyNum
	{
		get{
			return keyBoxKeyNum;
		}
		set{
			keyBoxKeyNum = value;
			CheckReadySave();
		}
	}
	#endregion


	#region::钥匙宝箱列表
	/// <summary>
	/// Changing the returned list with Add or an index assignment goes through the getter, so it
	/// requests no save. Only assigning a whole new list does.
	/// </summary>
	private List<KeyBoxItem> keyBoxList = new List<KeyBoxItem>();
	public List<KeyBoxItem> KeyBoxList
	{
		get{
			return keyBoxList;
		}
		set{
			keyBoxList = value;
			CheckReadySave();
		}
	}
	#endregion


	#region::方法
	

	/// <summary>
	/// 检查是否立即保存玩家数据
	/// </summary>
	public void CheckReadySave() {
		// When the flag is off, nothing is written here, and the change lives only in memory until
		// a later save.
		if (Application.ifDisPatchSaveData)
		{
			StrangeIocUtils.GetInstance<Model>().SaveBaseInfo();
		}
	}

	public override string ToString() {
		// Reflection reads every public property, so the Locale and volume getters run and
		// normalize their stored values as a side effect.
		return ObjectUtils.ToStringReflection (this);
	}
	#endregion
}
//开始保存玩家信息
public class SaveBaseInfoData
{
    /// <summary>
    /// Field names follow the BaseInfo properties of the same names, except ChoiceSkin, which has
    /// no exact counterpart there.
    /// </summary>
    public int Coin;
    public int Gem;
    public int ChoiceSkin;
    public int HighestScore;
    public int Level;
    public bool IsVibrate;
    public int Score;


}
