// Stand-in for IronSource's Unity SDK (no ad network here): ads "load" at once and raise IronSourceEvents in the SDK's order.
using System;
using System.Collections.Generic;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER", 320, 50);

    public string Description { get; }
    public int Width { get; }
    public int Height { get; }

    public IronSourceBannerSize(string description, int width, int height)
    {
        Description = description;
        Width = width;
        Height = height;
    }
}

public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

/// <summary>
/// Exposes Code and Description as properties; the SDK's IronSourceError offers getCode,
/// getErrorCode and getDescription methods instead.
/// </summary>
public class IronSourceError
{
    public int Code { get; }
    public string Description { get; }

    public IronSourceError(int code, string description)
    {
        Code = code;
        Description = description;
    }

    public override string ToString() => "IronSourceError " + Code + ": " + Description;
}

/// <summary>
/// Exposes its values as properties; the SDK's IronSourcePlacement reads them through
/// getPlacementName, getRewardName and getRewardAmount methods.
/// </summary>
public class IronSourcePlacement
{
    public string PlacementName { get; }
    public string RewardName { get; }
    public int RewardAmount { get; }

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        PlacementName = placementName;
        RewardName = rewardName;
        RewardAmount = rewardAmount;
    }

    public override string ToString() => PlacementName + " (" + RewardAmount + " " + RewardName + ")";
}

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    // Host side: drop every subscriber (a new run or test).
    public static void Reset()
    {
        onBannerAdLoadedEvent = null;
        onBannerAdLoadFailedEvent = null;
        onBannerAdClickedEvent = null;
        onBannerAdScreenPresentedEvent = null;
        onBannerAdScreenDismissedEvent = null;
        onBannerAdLeftApplicationEvent = null;
        onInterstitialAdReadyEvent = null;
        onInterstitialAdLoadFailedEvent = null;
        onInterstitialAdShowSucceededEvent = null;
        onInterstitialAdShowFailedEvent = null;
        onInterstitialAdClickedEvent = null;
        onInterstitialAdOpenedEvent = null;
        onInterstitialAdClosedEvent = null;
        onRewardedVideoAdOpenedEvent = null;
        onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdStartedEvent = null;
        onRewardedVideoAdEndedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAdShowFailedEvent = null;
    }

    internal static void BannerLoaded() => onBannerAdLoadedEvent?.Invoke();
    internal static void BannerLoadFailed(IronSourceError e) => onBannerAdLoadFailedEvent?.Invoke(e);
    internal static void InterstitialReady() => onInterstitialAdReadyEvent?.Invoke();
    internal static void InterstitialLoadFailed(IronSourceError e) => onInterstitialAdLoadFailedEvent?.Invoke(e);
    internal static void InterstitialOpened() => onInterstitialAdOpenedEvent?.Invoke();
    internal static void InterstitialShowSucceeded() => onInterstitialAdShowSucceededEvent?.Invoke();
    internal static void InterstitialShowFailed(IronSourceError e) => onInterstitialAdShowFailedEvent?.Invoke(e);
    internal static void InterstitialClosed() => onInterstitialAdClosedEvent?.Invoke();
    internal static void RewardedAvailability(bool available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
    internal static void RewardedOpened() => onRewardedVideoAdOpenedEvent?.Invoke();
    internal static void RewardedStarted() => onRewardedVideoAdStartedEvent?.Invoke();
    internal static void RewardedEnded() => onRewardedVideoAdEndedEvent?.Invoke();
    internal static void Rewarded(IronSourcePlacement p) => onRewardedVideoAdRewardedEvent?.Invoke(p);
    internal static void RewardedClosed() => onRewardedVideoAdClosedEvent?.Invoke();
    internal static void RewardedShowFailed(IronSourceError e) => onRewardedVideoAdShowFailedEvent?.Invoke(e);
}

public class IronSource
{
    private static IronSource agent = new IronSource();

    public static IronSource Agent => agent;

    // Host side: a fresh agent and no subscribers.
    public static void Reset()
    {
        agent = new IronSource();
        IronSourceEvents.Reset();
    }

    // What the agent was told and holds; the host may set the rewarded placement and whether the player watches to the end.
    public string AppKey { get; private set; }
    public string UserId { get; private set; }
    public readonly HashSet<string> AdUnits = new HashSet<string>();
    public bool TracksNetworkState { get; private set; }
    public bool AdaptersDebug { get; private set; }
    public int IntegrationValidations { get; private set; }
    public bool Paused { get; private set; }
    public bool InterstitialLoaded { get; private set; }
    public int InterstitialsShown { get; private set; }
    public IronSourceBannerSize BannerSize { get; private set; }
    public IronSourceBannerPosition BannerPosition { get; private set; }
    public bool BannerShown { get; private set; }
    public int BannersLoaded { get; private set; }
    public int RewardedVideosShown { get; private set; }
    public string PlacementName = "DefaultRewardedVideo";
    public string RewardName = "Reward";
    public int RewardAmount = 1;
    public bool WatchesToEnd = true;

    public void setUserId(string id) => UserId = id;
    public void shouldTrackNetworkState(bool track) => TracksNetworkState = track;
    /// <summary>
    /// Only counts the call, while the SDK's validateIntegration writes a report on the integrated
    /// adapters to the log.
    /// </summary>
    public void validateIntegration() => IntegrationValidations++;
    public void setAdaptersDebug(bool enabled) => AdaptersDebug = enabled;
    public void onApplicationPause(bool paused) => Paused = paused;

    public void init(string appKey, params string[] adUnits)
    {
        AppKey = appKey;
        bool hadRewarded = AdUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO);
        AdUnits.UnionWith(adUnits);
        if (!hadRewarded && AdUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO))
        {
            IronSourceEvents.RewardedAvailability(true);
        }
    }

    public void loadInterstitial()
    {
        if (!AdUnits.Contains(IronSourceAdUnits.INTERSTITIAL))
        {
            IronSourceEvents.InterstitialLoadFailed(new IronSourceError(508, "Interstitial was not initialised"));
            return;
        }
        InterstitialLoaded = true;
        IronSourceEvents.InterstitialReady();
    }

    public bool isInterstitialReady() => InterstitialLoaded;

    public void showInterstitial()
    {
        if (!InterstitialLoaded)
        {
            IronSourceEvents.InterstitialShowFailed(new IronSourceError(509, "No interstitial loaded"));
            return;
        }
        InterstitialLoaded = false;
        InterstitialsShown++;
        IronSourceEvents.InterstitialOpened();
        IronSourceEvents.InterstitialShowSucceeded();
        IronSourceEvents.InterstitialClosed();
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        if (!AdUnits.Contains(IronSourceAdUnits.BANNER))
        {
            IronSourceEvents.BannerLoadFailed(new IronSourceError(508, "Banner was not initialised"));
            return;
        }
        BannerSize = size;
        BannerPosition = position;
        BannerShown = true;
        BannersLoaded++;
        IronSourceEvents.BannerLoaded();
    }

    public void destroyBanner() => BannerShown = false;

    /// <summary>
    /// True as soon as init has been given the rewarded unit, and it stays true after every show;
    /// in the SDK, availability follows whether a video has loaded, so it changes as videos are
    /// shown and reloaded.
    /// </summary>
    public bool isRewardedVideoAvailable() => AdUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO);

    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable())
        {
            IronSourceEvents.RewardedShowFailed(new IronSourceError(509, "No rewarded video available"));
            return;
        }
        RewardedVideosShown++;
        IronSourceEvents.RewardedOpened();
        IronSourceEvents.RewardedStarted();
        // Raises Ended and Rewarded before Closed, at once and always in that order; with the SDK
        // these events arrive asynchronously, and the reward event can come after the closed
        // event.
        if (WatchesToEnd)
        {
            IronSourceEvents.RewardedEnded();
            IronSourceEvents.Rewarded(new IronSourcePlacement(PlacementName, RewardName, RewardAmount));
        }
        IronSourceEvents.RewardedClosed();
    }
}
