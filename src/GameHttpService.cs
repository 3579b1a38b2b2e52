/*
 * Sends each payload as a one-element JSON array in a POST to the service URL, inside a coroutine
 * started on the context view. It then dispatches every message in the JSON array it gets back on
 * the message dispatcher, under its type string. Outgoing types become opcodes, and incoming
 * opcodes become reply classes, through the injected TwoWayMessageMapping. Payloads without an
 * opcode are dropped with a warning, and replies without a class are dispatched as raw JsonData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;
using UnityEngine.Networking;
using strange.extensions.context.api;


public class GameHttpService : IGameHttpService
{
    private string _serviceUrl;
    private MonoBehaviour _rootView;

    [Inject(ContextKeys.CONTEXT_VIEW)]
    public GameObject ContextView { get; set; }

    [Inject]
    public TwoWayMessageMapping TwoWayMessageMapping { get; set; }

    [Inject(Ball2kContextKeys.MESSAGE_DISPATCHER)]
    public IEventDispatcher MessageDispatcher { get; set; }

    public string ServiceUrl
    {
        get
        {
            return _serviceUrl;
        }
        set
        {
            _serviceUrl = value;
            Debug.LogFormat("[HTTP] _serviceUrl = {0}", _serviceUrl);
        }
    }

    [PostConstruct]
    public void Initialize()
    {

    }

    public void SendMessage(object messageOrPayload)
    {
        if (messageOrPayload == null)
        {
            return;
        }

        Type messageClass = messageOrPayload.GetType();
        // Lookup is by exact runtime type, so a subclass of a mapped request class has no opcode.
        string opCode = TwoWayMessageMapping.CsMapping.GetMessageOpCode(messageClass);
        if (opCode == null)
        {
            Debug.LogWarningFormat("[HTTP] not found cs opCode messageClass = {0}", messageClass);
            return;
        }

        MessageObj message = new MessageObj();
        message.type = opCode;
        message.data = messageOrPayload;

        SendMessage(message);

    }

    private void SendMessage(MessageObj message)
    {
        // Uses the first MonoBehaviour on the context view as the coroutine host, so that object
        // must carry one.
        _rootView = ContextView.GetComponent<MonoBehaviour>();
        _rootView.StartCoroutine(DoSendRequest(message));
    }

    [Obsolete]
    private IEnumerator DoSendRequest(MessageObj messageData)
    {
        // Read when SendMessage starts the coroutine. The token goes into the query string, and
        // the logged URL below leaves it out.
        string token = AccessTokenHolder.AccessToken;
        string url = string.Format("{0}?accessToken={1}&msgtype={2}", _serviceUrl, token, messageData.type);
        object[] objs = EncodeMessages(messageData);
        string requestText = (string)objs[0];
        byte[] requestBytes = (byte[])objs[1];

        Debug.LogFormat("[HTTP] Request: {0} -- {1}", string.Format("{0}?msgtype={1}", _serviceUrl, messageData.type), requestText);

        // Put attaches the body bytes, and switching the method afterwards sends that same body as
        // a POST.
        var httpRequest = UnityWebRequest.Put(url, requestBytes);
        httpRequest.method = "POST";
        yield return httpRequest.Send();
        if (httpRequest.isHttpError)
        {
            Debug.LogError(httpRequest.error);
        }

        long statusCode = httpRequest.responseCode;
        string responseText = httpRequest.downloadHandler.text;

        Debug.LogFormat("[HTTP] Response: {0} -- {1}",  statusCode, responseText);
        // Status only affects logging: decoding and dispatch below run for any response, 2xx or
        // not.
        if (statusCode >= 200 && statusCode < 300)
        {
            
        }
        else
        {
            Debug.LogWarningFormat("[HTTP] Response Error.");
        }

        MessageObj[] messages = DecodeMessages(responseText);
        foreach (var m in messages)
        {
            MessageDispatcher.Dispatch(m.type, m.data);
        }
    }

    private object[] EncodeMessages(MessageObj message)
    {
        string outBuff = JsonMapper.ToJson(new List<MessageObj> { message });
        byte[] objectBytes = Encoding.UTF8.GetBytes(outBuff);
        return new object[] { outBuff, objectBytes };
    }

    private MessageObj[] DecodeMessages(string text)
    {
        // The body must be a JSON array, and an element missing either the type or the data key is
        // skipped. For example, [{"type":"a","data":{}},{"type":"b"}] yields one message.
        JsonData jsonArr = JsonMapper.ToObject(text);
        List<MessageObj> result = new List<MessageObj>();
        foreach (JsonData jsonMessage in jsonArr)
        {
            // check type and data after created.
            if (!jsonMessage.ContainsKey("type") || !jsonMessage.ContainsKey("data"))
            {
                continue;
            }

            MessageObj message = new MessageObj();

            string type = (string)jsonMessage["type"];
            JsonData jsonData = jsonMessage["data"];

            Type messageClass = TwoWayMessageMapping.ScMapping.GetMessageClass(type);

            message.type = type;
            message.data = jsonData;

            if (messageClass != null)
            {
                // Converts by writing the data back to JSON text and reading it into the mapped
                // reply class.
                object messageObj = JsonMapper.ToObject(jsonData.ToJson(), messageClass);
                message.data = messageObj;
            }
            else
            {
                Debug.LogWarningFormat("[HTTP] Not found sc messageClass opCode = {0}", type);
            }

            result.Add(message);
        }
        return result.ToArray();
    }

}
