/*
 * Holds one shared set of message signals and a lookup from message type keys to them, so that a
 * received MessageData can be dispatched by its type string. fulfillSignal carries a plain string
 * apart from that lookup.
 */
using LitJson;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using UnityEngine;


public class ServiceSignalManager  : Signal<ServiceSignalManager>
{
  


   private static  ServiceSignalManager instance;



    public Signal<string> fulfillSignal = new Signal<string>();

    /** 消息1 */
    public Signal<MessageData> GC_Message1 = new Signal<MessageData>();

    /** 消息2 */
    public Signal<MessageData> GC_Message2 = new Signal<MessageData>();

    /** 消息3 */
    public Signal<MessageData> GC_Message3 = new Signal<MessageData>();

    /** 消息4 */
    public Signal<MessageData> GC_Message4 = new Signal<MessageData>();


    /// <summary>
    /// Null until InitDic runs; the collection initializer throws if two of the MessageType keys
    /// are equal.
    /// </summary>
    public Dictionary<string, Signal<MessageData>> GC_Dispatch_Dic;

    public void InitDic()
    {

        GC_Dispatch_Dic = new Dictionary<string, Signal<MessageData>>
        {
            { MessageType.SartGame, GC_Message1 },
            { MessageType.Message2, GC_Message2 },
            { MessageType.Message3, GC_Message3 },
            { MessageType.Message4, GC_Message4 }
        };
    }


    public static ServiceSignalManager getInstance()
    {
        if (instance == null)
            instance = new ServiceSignalManager();
        return instance;
    }

}
