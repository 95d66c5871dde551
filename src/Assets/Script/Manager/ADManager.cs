/*
 * Keeps one persistent IronSource ad controller alive across scene loads and passes SDK events on
 * to reward callbacks and the tracker. Awake publishes the instance and adds the tracker, and
 * Start then runs InitAD. InitAD reads the player's remove-ads flag to choose between all three ad
 * units and rewarded video only. ShowRewardedVideo and RewardedVideoAvailabilityChangedEvent share
 * the pending-request flag and the single reward callback. The scene-loaded handler records the
 * build index that the banner polling coroutine compares against the in-game scene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;

public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. Any later instance overwrites it, and nothing clears it.
    /// </summary>
    public static ADManager Instance;

    /// <summary>
    /// Holds at most one callback at a time, because ShowRewardedVideo removes all listeners before
    /// adding its own.
    /// </summary>
    private UnityEvent onReward = new UnityEvent();
    private bool isShowBanner = false;   
    /// <summary>
    /// True only while a ShowRewardedVideo call is waiting for a video to become available.
    /// </summary>
    private bool isRewardedVideoRequested = false;

    private int inGameSceneIndex = 2;
    /// <summary>
    /// Stays -1 until a scene loads after InitAD subscribes. Until then the banner coroutine treats
    /// the game as outside the in-game scene.
    /// </summary>
    int currentSceneIndex = -1;

    /// <summary>
    /// Records what the banner coroutine last requested, so loadBanner and destroyBanner are sent
    /// only when the wanted state changes.
    /// </summary>
    private enum BannerState { SHOW = 0, HIDE }
    private BannerState bannerState = BannerState.HIDE;

    private Percent.Event.PercentTracker tracker;

    private const string AndroidID = "YOUR_IRONSOURCE_ANDROID_APP_KEY";
    private const string IosID = "YOUR_IRONSOURCE_IOS_APP_KEY";
    /// <summary>
    /// The iPhone player gets the iOS key. Every other platform, the editor included, gets the
    /// Android key.
    /// </summary>
    private string AppKey { get { return Application.platform == RuntimePlatform.IPhonePlayer ? IosID : AndroidID; } }
   
    [SerializeField]
    private GoogleAnalyticsV3 googleAnalytics;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Added in Awake so it exists before any SDK callback, which can only start after InitAD
        // runs in Start.
        tracker = gameObject.AddComponent<Percent.Event.PercentTracker>();
    }

    void Start()
    {
        // Analytics is optional. The session starts only when a component is assigned.
        if (googleAnalytics)
            googleAnalytics.StartSession();
        InitAD();
    }

    public void InitAD()
    {
        // The user id is set before init so the SDK starts with it.
        IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
        // When ads have been removed, only rewarded video is initialised, so rewards stay
        // available.
        if (isNoAds() == false)
            IronSource.Agent.init(AppKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.BANNER, IronSourceAdUnits.INTERSTITIAL);
        else
            IronSource.Agent.init(AppKey, IronSourceAdUnits.REWARDED_VIDEO);

        if (isNoAds() == false)
        {
            IronSource.Agent.shouldTrackNetworkState(true);
            IronSource.Agent.validateIntegration();
            IronSource.Agent.setAdaptersDebug(false);

            InitBanner();
            InitInterstitial();
            InitRewardedVideo();
        }
        else
        {
            IronSource.Agent.shouldTrackNetworkState(true);
            IronSource.Agent.validateIntegration();
            IronSource.Agent.setAdaptersDebug(false);

            InitRewardedVideo();
        }

        // The handler only records the build index, so registering it more than once changes
        // nothing.
        SceneManager.sceneLoaded += OnLevelWasLoaded_V_5_4_0;
    }

    void InitBanner()
    {
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
    }

    void InitInterstitial()
    {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        // Requests the first interstitial now, so one can be ready by the first ShowInterstitialAd
        // call.
        IronSource.Agent.loadInterstitial();
    }

    void InitRewardedVideo()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

    }

    public void ShowInterstitialAd()
    {
        // Shows only when an interstitial is ready, cross-promotion allows it and ads are not
        // removed. If ads are not removed but the show fails a check, a load is requested for a
        // later call. With ads removed, nothing happens.
        if (IronSource.Agent.isInterstitialReady() && Percent.CrossPromotion.isInterstitialShowable() && isNoAds() == false)
            IronSource.Agent.showInterstitial();
        else if (isNoAds() == false)
            IronSource.Agent.loadInterstitial();
    }

    void startBannerCoroutine()
    {
        StartCoroutine(setStatusOfBanner());
    }

    IEnumerator setStatusOfBanner()
    {
        // The remove-ads flag is read once, when the loop starts.
        if (isNoAds()) yield break;

        // One wait object is reused, so the loop polls every 1.5 seconds.
        WaitForSeconds wait = new WaitForSeconds(1.5f);
     
        while (true)
        {
            Debug.Log("banner routine");
            // Example: in scene 2 with isShowBanner true and the state HIDE, it loads a banner and
            // sets SHOW, and later polls send nothing. After leaving scene 2, the next poll
            // destroys the banner.
            if (currentSceneIndex.Equals(inGameSceneIndex))
            {
                if (isShowBanner && bannerState.Equals( BannerState.HIDE))
                {
                    IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
                    bannerState = BannerState.SHOW;
                    Debug.Log("banner show");
                }
                else if (isShowBanner == false && bannerState.Equals( BannerState.SHOW))
                {
                    IronSource.Agent.destroyBanner();
                    bannerState = BannerState.HIDE;
                    Debug.Log("banner hide");
                }
            }
            else if( bannerState.Equals(BannerState.SHOW) )
            {
                IronSource.Agent.destroyBanner();
                bannerState = BannerState.HIDE;
                Debug.Log("banner hide");
            }
            yield return wait;
        }
    }

    /// <summary>
    /// Loads a banner directly and does not update bannerState.
    /// </summary>
    public void ShowBanner()
    {
        Debug.Log("isNoADS = " + isNoAds());
        if (isNoAds()) return;
        Debug.Log("Request Banner");
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    /// <summary>
    /// Destroys the banner even when ads are removed.
    /// </summary>
    public void HideBanner()
    {
        Debug.Log("isNoADS = " + isNoAds());
        Debug.Log(" Destroy Banner");
        IronSource.Agent.destroyBanner();
    }

    void OnLevelWasLoaded_V_5_4_0(Scene scene, LoadSceneMode mode)
    {
        currentSceneIndex = scene.buildIndex;
    }

    public void ShowRewardedVideo(UnityAction onReward)
    {
        // The reward callback is replaced, never added to, so only the most recent caller is
        // rewarded.
        this.onReward.RemoveAllListeners();
        this.onReward.AddListener(onReward);


        // Clears any earlier pending request before deciding whether this one must wait.
        isRewardedVideoRequested = false;
        if (IronSource.Agent.isRewardedVideoAvailable())
            IronSource.Agent.showRewardedVideo();
        else
        {
            // shown when the video has loaded (RewardedVideoAvailabilityChangedEvent)
            isRewardedVideoRequested = true;
            IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
            // Re-initialises the rewarded video unit, which triggers availability callbacks.
            IronSource.Agent.init(AppKey, IronSourceAdUnits.REWARDED_VIDEO);
        }
    }

    public bool isNoAds()
    {
       // Requires PlayerInfo.Instance and its myData to exist whenever ads are initialised or
       // shown.
       return PlayerInfo.Instance.myData.isRemoveAds;
    }

    #region InterstitialAd Event
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
    }

    void InterstitialAdShowSucceededEvent()
    {
    }

    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log(error);
    }

    void InterstitialAdClickedEvent()
    {
    }

    void InterstitialAdClosedEvent()
    {
        // Starts loading the next interstitial as soon as one closes.
        IronSource.Agent.loadInterstitial();

    }

    void InterstitialAdReadyEvent()
    {
    }

    void InterstitialAdOpenedEvent()
    {
        tracker.triggerSeeAdsInterstitial();
    }
    #endregion

    #region RewardedVideoAd Event

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        // Invokes the callback from the latest ShowRewardedVideo call. With no listener, this does
        // nothing.
        onReward.Invoke();
    }

    #endregion

    #region BannerAd Event
    void BannerAdLoadedEvent()
    {
    }
    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        Debug.Log(error);
    }
    void BannerAdClickedEvent()
    {
    }
    void BannerAdScreenPresentedEvent()
    {
    }
    void BannerAdScreenDismissedEvent()
    {

    }
    void BannerAdLeftApplicationEvent()
    {
    }

    #endregion

    #region RewardedVideo Event


    void RewardedVideoAdOpenedEvent()
    {
    }

    void RewardedVideoAdClosedEvent()
    {
        // Reported on close, whether or not a reward was granted.
        tracker.triggerSeeAdsReward();
    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        if (available && isRewardedVideoRequested)
        {
            // Cleared before showing, so a later availability change cannot show a second video
            // for the same request.
            isRewardedVideoRequested = false;
            IronSource.Agent.showRewardedVideo();
        }
    }

    void RewardedVideoAdStartedEvent()
    {
    }

    void RewardedVideoAdEndedEvent()
    {
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log(error);
    }
    #endregion

    void OnApplicationPause(bool isPaused)
    {
        // Forwards the pause and resume state to the SDK.
        IronSource.Agent.onApplicationPause(isPaused);
    }

}
