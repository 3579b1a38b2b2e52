using UnityEngine;

/// <summary>
/// A prize-wheel entry keyed by Id.
/// </summary>
public class TurnTableDef : BasedDef
{

    /// <summary>
    /// 类型
    /// </summary>
    public int Type { get; set; }
    /// <summary>
    /// 数量
    /// </summary>
    public double Number { get; set; }
    /// <summary>
    /// 权重
    /// </summary>
    public int Weight { get; set; }
    /// <summary>
    /// 图片
    /// </summary>
    public string ShowImg { get; set; }


}
