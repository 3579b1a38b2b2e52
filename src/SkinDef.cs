using System;
using UnityEngine;


/// <summary>
/// 皮肤 
/// </summary>
public class SkinDef : BasedDef
{

    public int Type { get; set; }
    /// <summary>
    /// 图片资源
    /// </summary>
    public string Image { get; set; }
    /// <summary>
    /// 显示资源
    /// </summary>
    public string ShowImage { get; set; }
    /// <summary>
    /// 显示光圈 -- 0不显示 -- 1显示
    /// </summary>
    public int IsLightCircle { get; set; }

    /// <summary>
    /// Three numbered light slots, each an intensity with a rotation kept as a string.
    /// </summary>
    public double lightIntensity1 { get; set; }
    public string lightRotation1 { get; set; }
    public double lightIntensity2 { get; set; }
    public string lightRotation2 { get; set; }
    public double lightIntensity3 { get; set; }
    public string lightRotation3 { get; set; }
}
