// Stand-in for the IronSource ad SDK (the mediation that serves interstitials and rewarded videos):
// an interstitial is ready once loaded and is used up when shown; a rewarded video raises its events.
using System;
using UnityEngine;

public class IronSource
{
	static IronSource agent = new IronSource ();
	/// <summary>
	/// A random id per agent, new after Reset; the SDK returns the device's advertising id.
	/// </summary>
	string advertiserId = Guid.NewGuid ().ToString ();
	bool interstitialLoaded;

	public static IronSource Agent {
		get { return agent; }
	}

	internal static void Reset ()
	{
		agent = new IronSource ();
	}

	public static string unityVersion ()
	{
		return "stand-in on .NET " + Environment.Version;
	}

	public void reportAppStarted ()
	{
		Debug.Log ("IronSource: app started");
	}

	public string getAdvertiserId ()
	{
		return advertiserId;
	}

	public void validateIntegration ()
	{
		Debug.Log ("IronSource: integration checked");
	}

	public void setUserId (string userId)
	{
		Debug.Log ("IronSource: user " + userId);
	}

	public void init (string appKey, params string[] adUnits)
	{
		Debug.Log ("IronSource: init " + appKey + " for " + string.Join (", ", adUnits));
	}

	/// <summary>
	/// Ignored here, unlike the SDK, which is told of the app's pause state.
	/// </summary>
	public void onApplicationPause (bool isPaused)
	{
	}

	public void loadInterstitial ()
	{
		interstitialLoaded = true;
	}

	public bool isInterstitialReady ()
	{
		return interstitialLoaded;
	}

	public void showInterstitial ()
	{
		Debug.Log ("IronSource: interstitial shown");
		interstitialLoaded = false;
	}

	public void showRewardedVideo ()
	{
		Debug.Log ("IronSource: rewarded video shown");
		// The whole event sequence fires synchronously inside this call, with a fixed placement
		// and a reward of 1; in the SDK the events arrive later and the reward comes from the
		// placement's settings.
		IronSourceEvents.RewardedVideo (new IronSourcePlacement ("DefaultRewardedVideo", "Reward", 1));
	}
}

public class IronSourceConfig
{
	public static readonly IronSourceConfig Instance = new IronSourceConfig ();
	public bool clientSideCallbacks;

	public void setClientSideCallbacks (bool status)
	{
		clientSideCallbacks = status;
	}
}

public static class IronSourceAdUnits
{
	public const string REWARDED_VIDEO = "rewardedvideo";
	public const string INTERSTITIAL = "interstitial";
	public const string OFFERWALL = "offerwall";
	public const string BANNER = "banner";
}

public class IronSourcePlacement
{
	public string placementName, rewardName;
	public int rewardAmount;

	public IronSourcePlacement (string placementName, string rewardName, int rewardAmount)
	{
		this.placementName = placementName;
		this.rewardName = rewardName;
		this.rewardAmount = rewardAmount;
	}
}

public class IronSourceError
{
}

public static class IronSourceEvents
{
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action onRewardedVideoAdStartedEvent;
	public static event Action onRewardedVideoAdEndedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	public static event Action onBannerAdLoadedEvent;

	// A video played to its end: opened, started, ended, rewarded and closed, in that order.
	internal static void RewardedVideo (IronSourcePlacement placement)
	{
		onRewardedVideoAdOpenedEvent?.Invoke ();
		onRewardedVideoAdStartedEvent?.Invoke ();
		onRewardedVideoAdEndedEvent?.Invoke ();
		onRewardedVideoAdRewardedEvent?.Invoke (placement);
		onRewardedVideoAdClosedEvent?.Invoke ();
	}

	internal static void Reset ()
	{
		onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = onBannerAdLoadedEvent = null;
		onRewardedVideoAvailabilityChangedEvent = null;
		onRewardedVideoAdRewardedEvent = null;
		onRewardedVideoAdShowFailedEvent = null;
	}
}
