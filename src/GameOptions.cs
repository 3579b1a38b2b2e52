/// <summary>
///  这是游法中 可调的变量集合对象
///  要求是 只配置成基础类型 number,boolean,Date  paths    
///  可bool,int ,long,float,double,string
///  点分隔符 支持 3.4 3.2   3.1 10 0 
/// </summary>
public class GameOptions
{
    // NOTE不能变啊, attr.id属性变化 , 
    [GameOptionAttr(1301)]
    public int DefaultBallSkin;
    /// <summary>
    ///  默认背景ID
    /// </summary>
    [GameOptionAttr(1302)]
    public int DefaultBgSkin;

    //幻灯片 
    [GameOptionAttr(1041)]
    public int Turn_FreeMin;
    /// <summary>
    /// Fields without an initializer, such as these turn-table values, stay 0 when the metadata
    /// lacks their id; InitializeGameOption only logs that case.
    /// </summary>
    [GameOptionAttr(1042)]
    public int Turn_DailyTimes;
    [GameOptionAttr(1043)]
    public int Turn_GiftBoxMaxTimes;
    [GameOptionAttr(1044)]
    public int Turn_GiftBoxType;
    [GameOptionAttr(1045)]
    public int Turn_GiftBoxNum;

    [GameOptionAttr(1051)]
    public int Ad_GetRandomBallNum;
    [GameOptionAttr(1052)]
    public int Ad_GetBombBallNum;

    //商城
    [GameOptionAttr(1061)]
    public int ShopAdBtnGetCoin;

    // 宝特点称已成,生成球的活性
    [GameOptionAttr(1001)]
    public int FirstCoin = 8;

    /// <summary>
    /// Initializers are the fallback values: metadata for id 1002 replaces the 8, e.g. "15" gives
    /// 15.
    /// </summary>
    [GameOptionAttr(1002)]
    public int FirstGem = 8;

    [GameOptionAttr(1003)]
    public int FuseBallNum = 3;

    [GameOptionAttr(1004)]
    public int BombNum = 3;

    // 融合声音间隔修改为0.1秒
    [GameOptionAttr(1057)]
    public double AudioEffectMinPeriod= 0.1;

    //int

    [GameOptionAttr(1101)]
    public int BallMinBall = 1;

    [GameOptionAttr(1102)]
    public int BallMaxBall = 31;

    /// <summary>
    /// Array fields depend on ConvertUtils.ConvertTo turning the option string into the array type;
    /// the shown arrays are kept when ids 9901 to 9903 are absent.
    /// </summary>
    [GameOptionAttr(9901)]
    public int[] TestInt32Arr = new int[] { 1, 2, 3 };

    [GameOptionAttr(9902)]
    public string[] TestStringArr = new string[] { "1a", "2a", "3a" };

    [GameOptionAttr(9903)]
    public double[] TestDoubleArr = new double[] { 1.5, 2.5, 3.5 };

    /// <summary>
    /// RedGiftAd_RestMax and RedGiftAd_Max are doubles while 1403 and 1404 are ints, so each option
    /// string is converted to its own field's type.
    /// </summary>
    [GameOptionAttr(1401)]
    public double RedGiftAd_RestMax = 10;

    [GameOptionAttr(1402)]
    public double RedGiftAd_Max = 10;

    [GameOptionAttr(1403)]
    public int RedGiftAd_MinTimeDis = 10;

    [GameOptionAttr(1404)]
    public int RedGiftAd_ItemNum = 10;

    [GameOptionAttr(1408)]
    public double BallMoveCoefficient = 1;
    //幻灯片4 -- 钥匙
    [GameOptionAttr(1071)]
    public int ShowKeyLevelMix = 1;

    [GameOptionAttr(1072)]
    public int ShowKeyLevelMax = 2;
}
