// Stand-in for the Appodeal ad SDK: banners and interstitials print a line; a rewarded video is
// loaded once the SDK is initialised with that type, and showing it plays it to the end at once.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool precache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoExpired();
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int BANNER_BOTTOM = 2;
        public const int REWARDED_VIDEO = 128;

        static int initialized;
        static IRewardedVideoAdListener rewardedListener;

        internal static void Reset()
        {
            initialized = 0;
            rewardedListener = null;
        }

        public static void disableLocationPermissionCheck() { }

        /// <summary>
        /// Loading is immediate here: initialising with the rewarded type calls
        /// onRewardedVideoLoaded at once, and only if callbacks were set before, whereas the real
        /// SDK loads ads over the network and reports later.
        /// </summary>
        public static void initialize(string appKey, int adTypes)
        {
            initialized |= adTypes;
            if ((adTypes & REWARDED_VIDEO) != 0)
            {
                rewardedListener?.onRewardedVideoLoaded(false);
            }
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewardedListener = listener;

        public static bool isLoaded(int adTypes) => (initialized & adTypes) == adTypes;

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
            {
                return false;
            }
            if (adTypes == REWARDED_VIDEO)
            {
                Console.WriteLine("Appodeal: rewarded video played");
                rewardedListener?.onRewardedVideoShown();
                rewardedListener?.onRewardedVideoFinished(1, "reward");
                rewardedListener?.onRewardedVideoClosed(true);
            }
            else
            {
                Console.WriteLine(adTypes == INTERSTITIAL ? "Appodeal: interstitial shown" : "Appodeal: bottom banner shown");
            }
            return true;
        }
    }
}
