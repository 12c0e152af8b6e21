// Stand-in for the Appodeal ads SDK: initialize makes the asked ad types ready, isLoaded tells
// whether one is, show prints which ad shows. Called members only.
using System;

namespace AppodealAds.Unity.Common
{
    /// <summary>The ad types that are ready, as bit flags.</summary>
    public static class AdsReady
    {
        public static int Types;
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public class Appodeal
    {
        private const int REWARDED_VIDEO = 128;

        public static void initialize(string appKey, int adTypes) => AdsReady.Types = adTypes;
        public static bool isLoaded(int adType) => (AdsReady.Types & adType) != 0;

        public static bool show(int adType)
        {
            Console.WriteLine("ad " + (adType == REWARDED_VIDEO ? "rewarded video" : "interstitial"));
            return true;
        }
    }
}
