/*
 * Sends a message type to a web server and signals when the reply comes back. Request finds the
 * SignalsRoot on the injected context view and starts a coroutine on it. The coroutine POSTs the
 * text body, logs the outcome, then dispatches the original message through the game signal
 * manager.
 */
using strange.examples.signals;
using strange.extensions.context.api;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

namespace strange.examples.signals
{
    public class Service : IService
    {

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        string url = "http://www.my-server.example/upload";

        public Service()
        {
		
        }
		
        public void Request(MessageData messageData)
        {
            SignalsRoot parent = contextView.GetComponent<SignalsRoot> ();
            Debug.Log ("测试数据"+url);

            // Service is a plain class and cannot run coroutines itself, so the context view must
            // carry a SignalsRoot; otherwise GetComponent returns null and this line throws.
            parent.StartCoroutine (waitRequest (messageData));
 
        }

        [System.Obsolete]
        IEnumerator waitRequest(MessageData messageData) {
            string s = "messageType=" + messageData.messageType;
            byte[] body = System.Text.Encoding.UTF8.GetBytes (s);
            UnityWebRequest www = UnityWebRequest.Put(url, body);
            // Put builds an upload request with the body attached, and changing the method sends
            // that same body as a POST.
            www.method = "POST";
            yield return www.Send();

            // A network failure has no HTTP status but sets error.
            if(www.isHttpError || www.error != null) {
                Debug.Log(www.error);
            }
            else {
                Debug.Log("Upload complete!");
            }

            // The signal is dispatched after both outcomes, so listeners cannot tell success from
            // an HTTP error by this signal alone.
            GameSignalManager.getInstance().GC_WebServiceSignal.Dispatch (messageData);

        }


    }
}
