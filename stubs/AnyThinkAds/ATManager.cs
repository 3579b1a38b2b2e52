// Stand-in for the AnyThinkAds demo helper ATManager: holds the native ad view on show; there are
// no tool plugins to load.
using AnyThinkAds.Api;

namespace AnyThinkAds.Demo
{
    public static class ATManager
    {
        public static ATNativeAdView anyThinkNativeAdView;

        public static void loadToolsPlugins() { }
    }
}
