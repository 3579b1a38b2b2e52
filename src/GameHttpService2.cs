/*
 * Performs the same send, encode and decode steps as GameHttpService, using HttpWebRequest's
 * asynchronous callbacks instead of a coroutine. SendMessage maps the payload to its opcode, and
 * SendRequestAsync opens the request. GetRequestStreamCallback encodes and writes the body, then
 * asks for the response. GetResponseCallback reads the response, decodes it and queues dispatch
 * through Loom.RunOnMainThread. Unlike GameHttpService, the URL carries no msgtype parameter, and
 * a non-2xx or failed response is logged and dropped rather than decoded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using LitJson;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;

public class GameHttpService2 : IGameHttpService
{
    private string _serviceUrl;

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

        // Opcode lookup uses the exact runtime type, so unmapped payloads never reach the network.
        Type messageClass = messageOrPayload.GetType();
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
        SendRequestAsync(message);
    }

    private void SendRequestAsync(MessageObj message)
    {
        string token = AccessTokenHolder.AccessToken;
        // The token is read here, on the calling thread, before any callback runs.
        string url = string.Format("{0}?accessToken={1}", _serviceUrl, token);
        // The request is passed as the async state of both Begin calls and cast back from
        // AsyncState in each callback.
        HttpWebRequest httpRequest = (HttpWebRequest)HttpWebRequest.Create(url);
        httpRequest.Method = "POST";

        // Each request carries its own message to its stream callback.
        httpRequest.BeginGetRequestStream(asyncResult => GetRequestStreamCallback(asyncResult, message), httpRequest);
    }

    /// <summary>
    /// Runs on a thread-pool thread, so encoding happens here rather than on the caller's thread.
    /// </summary>
    private void GetRequestStreamCallback(IAsyncResult asyncResult, MessageObj message)
    {
        HttpWebRequest httpRequest = (HttpWebRequest)asyncResult.AsyncState;

        object[] objs = EncodeMessages(message);
        string requestText = (string)objs[0];
        byte[] requestBytes = (byte[])objs[1];

        Debug.LogFormat("[HTTP] Request: {0} -- {1}", _serviceUrl, requestText);

        // The body must be written and the stream closed before BeginGetResponse, or the request
        // is not complete when the response is requested.
        Stream stream = httpRequest.EndGetRequestStream(asyncResult);
        //Send the data.
        stream.Write(requestBytes, 0, requestBytes.Length);
        stream.Close();

        httpRequest.BeginGetResponse(new AsyncCallback(GetResponseCallback), httpRequest);
    }


    private void GetResponseCallback(IAsyncResult asynchronousResult)
    {
        HttpWebRequest httpRequest = (HttpWebRequest)asynchronousResult.AsyncState;
        // A non-2xx status makes EndGetResponse throw a WebException that carries the response, for
        // the status check below; a network failure carries none.
        HttpWebResponse response;
        try
        {
            response = (HttpWebResponse)httpRequest.EndGetResponse(asynchronousResult);
        }
        catch (WebException e)
        {
            response = (HttpWebResponse)e.Response;
            if (response == null)
            {
                Debug.LogWarningFormat("[HTTP] Response Error. {0}", e.Message);
                return;
            }
        }

        // Text and status are read before the stream, reader and response are closed.
        Stream responseStream = response.GetResponseStream();
        StreamReader readerObj = new StreamReader(responseStream);
        string responseText = readerObj.ReadToEnd();
        int statusCode = (int)response.StatusCode;

        responseStream.Close();
        readerObj.Close();
        response.Close();

        Debug.LogFormat("[HTTP] Response: {0} -- {1}", statusCode, responseText);
        // Unlike GameHttpService, an error status returns here, so its body is never decoded or
        // dispatched.
        if (statusCode >= 200 && statusCode < 300)
        {

        }
        else
        {
            Debug.LogWarningFormat("[HTTP] Response Error.");
            return;
        }

        // Decoding stays on the callback thread, and only dispatch is handed to
        // Loom.RunOnMainThread, so listeners are not invoked from this thread.
        MessageObj[] messages = DecodeMessages(responseText);
        Loom.RunOnMainThread(() =>
        {
            foreach (var m in messages)
            {
                MessageDispatcher.Dispatch(m.type, m.data);
            }
        });

    }

    private object[] EncodeMessages(MessageObj message)
    {
        string outBuff = JsonMapper.ToJson(new List<MessageObj> { message });
        byte[] objectBytes = Encoding.UTF8.GetBytes(outBuff);
        return new object[] { outBuff, objectBytes };
    }

    private MessageObj[] DecodeMessages(string text)
    {
        // Follows the same rules as GameHttpService: the body must be a top-level JSON array,
        // elements lacking type or data are skipped, and unmapped types are passed on as raw
        // JsonData.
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
                // Round-trips the data through JSON text to build an instance of the mapped reply
                // class.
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
