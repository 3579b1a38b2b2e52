/// <summary>
/// Names four things that can happen to an ad: shown, clicked, rewarded, closed.
/// </summary>
public enum AdsActionType
{
    Shown,
    Clicked,
    Rewarded,
    Closed
}
