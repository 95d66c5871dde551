// Stand-in for Percent's event tracker and cross-promotion SDK (no server here): counts what it is told.
using UnityEngine;

namespace Percent.Event
{
    public class PercentTracker : MonoBehaviour
    {
        public int InterstitialAdsSeen { get; private set; }
        public int RewardAdsSeen { get; private set; }

        public void triggerSeeAdsInterstitial()
        {
            InterstitialAdsSeen++;
            CrossPromotion.InterstitialSeen();
        }

        public void triggerSeeAdsReward() => RewardAdsSeen++;
    }
}

namespace Percent
{
    public static class CrossPromotion
    {
        // Host side: an interstitial may show once this many requests have passed since the last one seen; 0 = never.
        public static int InterstitialEvery = 1;
        public static int Requests { get; private set; }
        private static int requestsSinceSeen = int.MaxValue / 2;

        public static bool isInterstitialShowable()
        {
            Requests++;
            requestsSinceSeen++;
            return InterstitialEvery > 0 && requestsSinceSeen >= InterstitialEvery;
        }

        internal static void InterstitialSeen() => requestsSinceSeen = 0;

        public static void Reset()
        {
            InterstitialEvery = 1;
            Requests = 0;
            requestsSinceSeen = int.MaxValue / 2;
        }
    }
}
