/*
 * Holds the configuration tables in allData and answers lookups by ID, level or day through one
 * lazily created shared instance. Most lookups scan their list in order and return the first
 * match, or null when nothing matches. Level lookups instead build a dictionary on first use and
 * read from it afterwards. Init reads the metadata text asset from Resources.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 游戏数据，包含配表数据
/// </summary>
public class GameData
{

    /// <summary>
    /// Every lookup below reads from this, so it must be assigned before any Get method runs; while
    /// it is null each lookup throws NullReferenceException.
    /// </summary>
    public AllData allData;

    private static GameData _instance;


    /// <summary>
    /// 单例
    /// </summary>
    /// <returns></returns>
    public static GameData getInstance()
    {
        // The instance is created on the first call, and every later call returns that same
        // object.
        if (_instance == null)
        {
            _instance = new GameData();
        }
        return _instance;
    }



    public void Init()
    {
        //配表数据
        ParseUIPanelTypeJson();
    }

    /// <summary>
    /// 解析ui配置表
    /// </summary>
    private void ParseUIPanelTypeJson()
    {
        //让程序到硬盘上的指定位置，加载一个我们设定好的json文件
        TextAsset text = Resources.Load("Config/metadata") as TextAsset;
        // Resources.Load returns null when the asset is missing or is not a TextAsset, and
        // ToString then throws NullReferenceException.
        string jsonStr = text.ToString();
    }

    #region 配置表查询
    //Options获取表数据
    public Options GetOptionsData(int ID)
    {
        // Options rows match on the lower-case id property, unlike the tables below that use ID;
        // with duplicate ids the earliest row wins.
        foreach (Options item in allData.options)
        {
            if (item.id == ID)
                return item;
        }
        return null;
    }

    //Bullets获取表数据
    public Bullets GetBulletsData(int level)
    {
        // Matches on level rather than ID; for example, GetBulletsData(3) returns the first row
        // whose level is 3, or null if there is none.
        foreach (Bullets item in allData.bullets)
        {
            if (item.level == level)
                return item;
        }
        return null;
    }

    //UserLevels获取表数据
    public UserLevels GetUserLevelsData(int level)
    {
        // Same level-keyed first-match scan as bullets. A null userLevels list throws here, while
        // an empty list returns null.
        foreach (UserLevels item in allData.userLevels)
        {
            if (item.level == level)
                return item;
        }
        return null;
    }   
    
    //BlockGoldCoin获取表数据
    public BlockGoldCoin GetBlockGoldCoinData(int level)
    {
        // Linear scan by level; the cost grows with table size on every call, since nothing is
        // cached.
        foreach (BlockGoldCoin item in allData.blockGoldCoin)
        {
            if (item.level == level)
                return item;
        }
        return null;
    }
    
    //OffLineGoldCoin获取表数据
    public OffLineGoldCoin GetOffLineGoldCoinData(int level)
    {
        // Matches on level in the offline coin table; a missing level returns null, so callers
        // must check before reading getCoinM.
        foreach (OffLineGoldCoin item in allData.offLineGoldCoin)
        {
            if (item.level == level)
                return item;
        }
        return null;
    }

    //Block获取表数据
    public Block GetBlockData(int ID)
    {
        // From here the tables match on the upper-case ID property.
        foreach (Block item in allData.block)
        {
            if (item.ID == ID)
                return item;
        }
        return null;
    }
    //Obstacle获取表数据
    public Obstacle GetObstacleData(int ID)
    {
        foreach (Obstacle item in allData.obstacle)
        {
            if (item.ID == ID)
                return item;
        }
        return null;
    }
    
    //BlockBlood获取表数据
    public BlockBlood GetBlockBloodData(int ID)
    {
        foreach (BlockBlood item in allData.blockBlood)
        {
            if (item.ID == ID)
                return item;
        }
        return null;
    }


    /// <summary>
    /// Cache for GetLevelsData. It is built from allData.levels only once, so rows changed or added
    /// afterwards are never seen.
    /// </summary>
    private Dictionary<int, GameData.Levels> dicLevels;
    /// <summary>
    /// level获取关卡数据
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public Levels GetLevelsData(int level)
    {

        // Because the dictionary is filled by assignment, a repeated level overwrites the earlier
        // row, so the last duplicate wins; the list scans above return the first one instead.
        if(dicLevels == null)
        {
            dicLevels = new Dictionary<int, GameData.Levels>();
            foreach (Levels item in allData.levels)
            {
                dicLevels[item.level] = item;
            }
        }

        // Checking the key first turns an unknown level into null rather than a
        // KeyNotFoundException.
        if(dicLevels.ContainsKey(level))
        {
            return dicLevels[level];
        }
        
        return null;
    }

    //Buff获取表数据
    public Buff GetBuffData(int ID)
    {
        foreach (Buff item in allData.buff)
        {
            if (item.ID == ID)
                return item;
        }
        return null;
    }

    //BallType获取表数据
    public BallType GetBallTypeData(int ID)
    {
        foreach (BallType item in allData.ballType)
        {
            if (item.ID == ID)
                return item;
        }
        return null;
    }

    //PassDes获取表数据
    public PassDes GetPassDesc(int ID)
    {
        // PassDes rows live in the list named text, not in a list named after the type.
        foreach (PassDes item in allData.text)
        {
            if (item.ID == ID)
                return item;
        }
        return null;
    }


    //Skin获取表数据
    public Skin GetSkinData(int ID)
    {
        foreach (Skin item in allData.skin)
        {
            if (item.ID == ID)
                return item;
        }
        return null;
    }

    //boss获取表数据
    public Boss GetBossData(int ID)
    {
        foreach (Boss item in allData.boss)
        {
            if (item.ID == ID)
                return item;
        }
        return null;
    }

    //每日签到获取表数据
    public Sign GetDailyData(int ID)
    {
        // Sign rows match on day, so the ID argument here is a day number; for example,
        // GetDailyData(1) returns the first row with day 1.
        foreach (Sign item in allData.sign)
        {
            if (item.day == ID)
                return item;
        }
        return null;
    }


    #endregion




    /// <summary>
    /// 配置表数据
    /// </summary>
    public class AllData
    {
        //Options
        public List<Options> options { get; set; }
        //Bullets
        public List<Bullets> bullets { get; set; }
        //UserLevels
        public List<UserLevels> userLevels { get; set; }
        //BlockGoldCoin
        public List<BlockGoldCoin> blockGoldCoin { get; set; }
        //OffLineGoldCoin
        public List<OffLineGoldCoin> offLineGoldCoin { get; set; }
        //Block
        public List<Block> block { get; set; }
        //Obstacle
        public List<Obstacle> obstacle { get; set; }
        //BlockBlood
        public List<BlockBlood> blockBlood { get; set; }
        //Levels
        public List<Levels> levels { get; set; }
        //Buff
        public List<Buff> buff { get; set; }
        //BallType
        public List<BallType> ballType { get; set; }
        //PassDes
        public List<PassDes> text { get; set; }
        //Skin
        public List<Skin> skin { get; set; }
        //Boss
        public List<Boss> boss { get; set; }
        //sign
        public List<Sign> sign { get; set; }
    }


    //Options表
    public class Options
    {
        /// <summary>
        /// The lower-case id that GetOptionsData matches on; value holds the option's number as a
        /// double.
        /// </summary>
        public int id { get; set; }
        public double value { get; set; }
        public string tips { get; set; }
    }

    //Bullets表
    public class Bullets
    {
        /// <summary>
        /// Key for GetBulletsData; hurt and costCoin are the row's damage and coin cost.
        /// </summary>
        public int level { get; set; }
        public double hurt { get; set; }
        public string desc { get; set; }
        public int costCoin { get; set; }   
    }   
    
    //UserLevels表
    public class UserLevels
    {
        /// <summary>
        /// Same fields as Bullets, but the row is read from the userLevels list.
        /// </summary>
        public int level { get; set; }
        public double hurt { get; set; }
        public string desc { get; set; }
        public int costCoin { get; set; }   
    }
    
    //BlockGoldCoin表
    public class BlockGoldCoin
    {
        public int level { get; set; }
        /// <summary>
        /// Key for GetBlockGoldCoinData is level; getCoin and upCoin are separate integer amounts.
        /// </summary>
        public int getCoin { get; set; }
        public string desc { get; set; }
        public int upCoin { get; set; }   
    }   
    
    //OffLineGoldCoin表
    public class OffLineGoldCoin
    {
        public int level { get; set; }
        /// <summary>
        /// Key for GetOffLineGoldCoinData is level, with amounts in getCoinM and upCoin.
        /// </summary>
        public int getCoinM { get; set; }
        public string desc { get; set; }
        public int upCoin { get; set; }   
    }
    
    //Block表
    public class Block
    {
        /// <summary>
        /// Key for GetBlockData; type and parameter are plain integers whose meaning is decided by
        /// callers.
        /// </summary>
        public int ID { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int parameter { get; set; }
    }  
    
    //Obstacle表
    public class Obstacle
    {
        /// <summary>
        /// Key for GetObstacleData; same shape as Block.
        /// </summary>
        public int ID { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int parameter { get; set; }
    }
    
    //BlockBlood表
    public class BlockBlood
    {
        public int ID { get; set; }
        public string name { get; set; }
        /// <summary>
        /// The range and color are kept as raw strings; nothing here parses them.
        /// </summary>
        public string bloodRange { get; set; }
        public string blockColor { get; set; }
    }   
    
    //Levels表
    public class Levels
    {
        /// <summary>
        /// Key for the GetLevelsData dictionary; if it is duplicated, the last row loaded wins.
        /// </summary>
        public int level { get; set; }
        public int levelType { get; set; }
        public int row { get; set; }
        public int bossId { get; set; }
        public int bossBlood { get; set; }
        /// <summary>
        /// These weight and ID fields are raw strings; nothing here splits or validates them.
        /// </summary>
        public string npcType { get; set; }
        public string npcWeight { get; set; }
        public string blockId { get; set; }
        public string blockWeight { get; set; }
        public string blockNumWeight { get; set; }
        public string obstacleId { get; set; }
        public string obstacleWeight { get; set; }
        public int blockBaseBlood { get; set; }
        public int buffType { get; set; }
        public int buffNum { get; set; }
        public int buffNum2 { get; set; }
        public int blockReward { get; set; }
        public int endReward { get; set; }
        public int endDiamondReward { get; set; }
        public int backgroundImg { get; set; }
    }   
    
    //Buff表
    public class Buff
    {
        /// <summary>
        /// Key for GetBuffData; the two parameters and keepTime are doubles.
        /// </summary>
        public int ID { get; set; }
        public string name { get; set; }
        public int tyep { get; set; }
        public double parameter1 { get; set; }
        public double parameter2 { get; set; }
        public double keepTime { get; set; }
    }

    //BallType表
    public class BallType
    {
        /// <summary>
        /// Key for GetBallTypeData.
        /// </summary>
        public int ID { get; set; }
        public int ballNum { get; set; }
        public double attackCoefficient { get; set; }
        public double blockBlood { get; set; }
        public int bulletNum { get; set; }  
    }   
    
    //PassDes表
    public class PassDes
    {
        /// <summary>
        /// Key for GetPassDesc.
        /// </summary>
        public int ID { get; set; }
        public string desc { get; set; }
    }

    //Skin表
    public class Skin
    {
        /// <summary>
        /// Key for GetSkinData; the remaining fields are integers read as stored.
        /// </summary>
        public int ID { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int parameter { get; set; }
        public int ifOverAdReward { get; set; }
        public int bulletImg { get; set; }  
        public int sort { get; set; }       
        public int discolor { get; set; }   
    }
    
    //Boss表
    public class Boss
    {
        /// <summary>
        /// Key for GetBossData; frequency, speed and appearance time are doubles.
        /// </summary>
        public int ID { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int parameter { get; set; }
        public double atkFrequency { get; set; }
        public double moveSpeed { get; set; }
        public double appearanceTime { get; set; }
       
    }
    
    //每日签到表
    public class Sign
    {
        /// <summary>
        /// Key for GetDailyData, which matches on this day field instead of an ID.
        /// </summary>
        public int day { get; set; }
        public int rewardType { get; set; }
        public int rewardNum { get; set; }

    }
}
