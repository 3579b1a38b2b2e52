/*
 * Holds a ball definition's display text, experience and score rewards, and mesh image and color,
 * on top of the inherited Id.
 */
using System;

public class BallDef : BasedDef
{
    public String DisplayValue { get; set; }

    public int RewardExp { get; set; }
    public int RewardScore { get; set; }

    public int meshImg { get; set; }
    public string meshColor { get; set; }
}
