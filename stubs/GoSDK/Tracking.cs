// Stand-in for the GoSDK Android tracking module (GoSDK.Android.Module.Tracking): init logs one line.
using UnityEngine;

namespace GoSDK.Android.Module
{
    public class Tracking
    {
        public static Tracking Instance { get; } = new Tracking();

        private Tracking() { }

        public void init(string appKey, string channel)
        {
            Debug.Log("[Tracking] init " + appKey + " " + channel);
        }
    }
}
