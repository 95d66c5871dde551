/*
 * Provides a lazily created singleton that persists across scene loads and holds an analytics
 * reference and a tracker field. It also exposes banner, interstitial and reward-video calls,
 * whose bodies are empty.
 */
using Percent.Event;
using UnityEngine;

public class ADSManager : MonoBehaviour
{
    private static ADSManager sInstance = null;
    public static ADSManager Instance
    {
        get
        {
            // Only this getter assigns sInstance, so the first access builds a new GameObject with
            // the component attached.
            if (sInstance == null)
            {
                // Create new instance
                GameObject obj = new GameObject("@ADSManager");
                sInstance = obj.AddComponent<ADSManager>();
                DontDestroyOnLoad(obj);
            }

            return sInstance;
        }

        // The empty setter ignores any assignment, so callers can't replace the instance.
        private set { }
    }
    public GoogleAnalyticsV3 analytics;
    private PercentTracker percentTracker;

    public const string SuperSonicIOS = "YOUR_SUPERSONIC_IOS_APP_KEY";
    public const string SuperSonicAndroid = "YOUR_SUPERSONIC_ANDROID_APP_KEY";

    public void LineBannerOn() { }
    public void LineBannerOff() { }
    public void ShowInterstitial() { }
    public void ShowRewardVideo() { }
}
