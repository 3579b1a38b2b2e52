/*
 * Wraps the TalkingData plugin in a single scene component that is found or created on first
 * access. Init must run first: it starts the session under one of two registrations and logs the
 * device in anonymously. Event then reports one key/value pair, and OnDestroy stops the session.
 */
using System.Collections.Generic;
using UnityEngine;
public class TalkingData : MonoBehaviour
{
    private static TalkingData _instance;
    public static TalkingData Instance
    {
        get
        {
            // Unity's overloaded bool test also treats a destroyed component as missing, so it
            // gets replaced.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(TalkingData)) as TalkingData;
                if (!_instance)
                {
                    // Only reached when no component exists in the loaded scenes.
                    _instance = new GameObject("TalkingData").AddComponent(typeof(TalkingData)) as TalkingData;
                }
            }
            return _instance;
        }
    }
    public string deviceId = "";

    public void Init(bool isDy)
    {
        Debug.Log("start...!!!!!!!!!!");

        //开启统计日志输出，发行版本请将该值设置为false。
        TalkingDataPlugin.SetLogEnabled(true);

        //开启错误日志上报，开启后将上报未捕获异常日志和Unity引擎输出的错误日志，发行版本请将该值设置为true。
        TalkingDataPlugin.SetExceptionReportEnabled(true);

        //初始化SDK
        if (isDy)
        {
            TalkingDataPlugin.SessionStarted("YOUR_TALKINGDATA_APP_ID_DY", "2048balldy");
        }
        else
        {
            TalkingDataPlugin.SessionStarted("YOUR_TALKINGDATA_APP_ID", "2048ball");
        }

        // The device identifier becomes the anonymous account id.
        deviceId = SystemInfo.deviceUniqueIdentifier;
        TalkingDataPlugin.OnLogin(deviceId, TalkingDataAccountType.ANONYMOUS, "user");
    }

    public void Event(string action_id, string key, string value)
    {
        Dictionary<string, object> kvs = new Dictionary<string, object>();
        // A null key makes Add throw ArgumentNullException.
        kvs.Add(key, value);
        // The action id is passed as both event id and label.
        TalkingDataPlugin.TrackEventWithParameters(action_id, action_id, kvs);
    }


    // Use this for initialization
    void Start()
    {

    }

    private void OnDestroy()
    {
        TalkingDataPlugin.SessionStoped();
        Debug.Log("onDestroy");
    }

    void Awake()
    {
        Debug.Log("Awake");
    }

    void OnEnable()
    {
        Debug.Log("OnEnable");
    }

    void OnDisable()
    {
        Debug.Log("OnDisable");
    }
}
