// Stand-in for the TalkingData analytics plugin: each call logs one line instead of reporting.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum TalkingDataAccountType
{
    ANONYMOUS
}

public static class TalkingDataPlugin
{
    public static void SetLogEnabled(bool enable)
    {
        Debug.Log("[TalkingData] SetLogEnabled " + enable);
    }

    public static void SetExceptionReportEnabled(bool enable)
    {
        Debug.Log("[TalkingData] SetExceptionReportEnabled " + enable);
    }

    public static void SessionStarted(string appId, string channelId)
    {
        Debug.Log("[TalkingData] SessionStarted " + appId + " " + channelId);
    }

    public static void SessionStoped()
    {
        Debug.Log("[TalkingData] SessionStoped");
    }

    public static void OnLogin(string accountId, TalkingDataAccountType type, string name)
    {
        Debug.Log("[TalkingData] OnLogin " + accountId + " " + type + " " + name);
    }

    public static void TrackEventWithParameters(string eventId, string label, Dictionary<string, object> parameters)
    {
        Debug.Log("[TalkingData] TrackEventWithParameters " + eventId + " " + label + " "
            + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}
