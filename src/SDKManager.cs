using GoSDK.Android.Module;
using UnityEngine;

/// <summary>
/// Chooses the tracking key and channel name by isdy, which is set on the component.
/// </summary>
public class SDKManager : MonoBehaviour
{
    public bool isdy;
    // Start is called before the first frame update
    void Start()
    {
       
        InitSdk();



    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void InitSdk()
    {
        if (this.isdy)
        {
            Tracking.Instance.init("YOUR_TRACKING_APP_KEY_DY", "2048Balldy");
        }
        else {

            Tracking.Instance.init("YOUR_TRACKING_APP_KEY", "2048Ball");
        }
        TalkingData.Instance.Init(this.isdy);
    }

}
