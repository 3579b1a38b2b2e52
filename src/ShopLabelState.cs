/// <summary>
/// Names the two states a shop label can take: Ball and Bg.
/// </summary>
public enum ShopLabelState
{
    Ball,
    Bg
}
