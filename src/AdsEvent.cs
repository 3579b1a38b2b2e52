/*
 * Read-only record of one ad event: the kind of ad shown, the action that happened, the object
 * that raised it and an optional unit id, all set once in the constructor. The three Is…
 * properties compare the show type, so callers need not test the enum themselves.
 */
using UnityEngine;


public class AdsEvent
{
    private readonly AdsShowType _showType;
    private readonly AdsActionType _actionType;
    private readonly object _eventSource;
    private readonly string _unitId;

    /// <summary>
    /// With only a source given, the event is a rewarded video with a Rewarded action and a null
    /// unit id.
    /// </summary>
    public AdsEvent(object eventSource, AdsShowType showType = AdsShowType.RewardedVideo, AdsActionType actionType = AdsActionType.Rewarded, string unitId = null)
    {
        _showType = showType;
        _actionType = actionType;
        _eventSource = eventSource;
        _unitId = unitId;
    }

    public AdsShowType ShowType
    {
        get { return _showType; }
    }

    public AdsActionType ActionType
    {
        get { return _actionType; }
    }

    public object EventSource
    {
        get { return _eventSource; }
    }

    public string UnitId
    {
        get { return _unitId; }
    }

    public bool IsRewardedVideo { get { return _showType == AdsShowType.RewardedVideo; } }
    public bool IsBannerAd { get { return _showType == AdsShowType.BannerAd; } }
    public bool IsInterstitialAd { get { return _showType == AdsShowType.InterstitialAd; } }
}
