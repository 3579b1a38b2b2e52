using UnityEngine;

/// <summary>
/// One price row; the lookup key is Type together with BuyCount.
/// </summary>
public class ShopPriceDef : BasedDef
{
    /// <summary>
    /// 类型
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// 购买数量
    /// </summary>
    public int BuyCount { get; set; }
    /// <summary>
    /// 金币
    /// </summary>
    public int Price { get; set; }

}
