/*
 * Sets up ads and analytics on one persistent object. Awake keeps the first instance, starts the
 * IronSource SDK for all four ad units, records the start time for interstitial throttling and
 * initializes Facebook. Start subscribes to the rewarded-video and banner events, creates a Google
 * Mobile Ads bottom banner and loads an IronSource interstitial. ShowAd stores a UnityEvent that
 * runs when IronSource reports a reward. ShowInterstitial shows at most one interstitial per
 * GlobalVariable.timerad seconds and starts loading the next one.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using Facebook.Unity;
using UnityEngine.Events;

public class ShowAdmob: MonoBehaviour
{
	private static ShowAdmob mInstance = null;
	
	private BannerView bannerView;

	/// <summary>
	/// Time of the last interstitial request; when it is 0 the throttle check in ShowInterstitial
	/// is skipped.
	/// </summary>
	private float timecallshowinter;	//0 call tu dau tien
	
	private UnityEvent onSuccessEvent;

	/// <summary>
	/// Lets callers reset the throttle clock; passing 0 lets the next ShowInterstitial call
	/// through.
	/// </summary>
	public void settimeshowad(float time){
		timecallshowinter = time;
	}

	public static ShowAdmob Instance {
		get {
			if (mInstance == null) {
				// Falls back to a scene search when Awake has not run yet, so the getter can
				// return null if no ShowAdmob exists.
				mInstance = FindObjectOfType<ShowAdmob> ();
			}
			return mInstance;
		}
	}

	void Awake ()
	{
		// Create Instance
		if (mInstance) {
			// A second copy destroys itself here, so the SDKs are initialized only once.
			Destroy (gameObject);
			return;
		} 
		mInstance = this;

		IronSource.Agent.reportAppStarted();
		IronSourceConfig.Instance.setClientSideCallbacks(true);

		string id = IronSource.Agent.getAdvertiserId();
		Debug.Log("unity-script: IronSource.Agent.getAdvertiserId : " + id);

		Debug.Log("unity-script: IronSource.Agent.validateIntegration");
		IronSource.Agent.validateIntegration();

		Debug.Log("unity-script: unity version" + IronSource.unityVersion());

		// NOTE: Do not modify the SDK init process
		Debug.Log("unity-script: IronSource.Agent.init");
		IronSource.Agent.setUserId("uniqueUserId");
		IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO,
		                      IronSourceAdUnits.INTERSTITIAL,IronSourceAdUnits.OFFERWALL,IronSourceAdUnits.BANNER);
		// Starting the clock here means the first interstitial must also wait for timerad, unless
		// Time.time is still 0 at this point.
		timecallshowinter = Time.time;
		
		if(!FB.IsInitialized) {
			// FB.Init is asynchronous; OnInitComplete runs when it finishes and OnHideUnity runs
			// when the game is shown or hidden.
			FB.Init(OnInitComplete, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
	}
	


	private void OnInitComplete ()
	{
	}

	private void OnHideUnity (bool isGameShown)
	{
		Debug.Log ("OnHideUnity");
	}

	// Use this for initialization
	public void SetAdmobGoogle ()
	{
		IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
		IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;

		// The AdMob banner, the IronSource interstitial and rewarded video are requested here;
		// RequestRewardVideoAds has no body.
		RequestBanner ();
		RequestInterstitial ();
		RequestRewardVideoAds ();
	}

	// Use this for initialization
	void Start ()
	{
		SetAdmobGoogle ();
	}

	void OnApplicationPause(bool isPaused) {
		// IronSource has to be told about pauses so it can track the app's lifecycle.
		IronSource.Agent.onApplicationPause(isPaused);
	}
	// Update is called once per frame
	void Update ()
	{
	}

	void BannerAdLoadedEvent()
	{
		// An IronSource banner load event shows the AdMob banner view, the same one that
		// HandleAdLoaded shows.
		showBanner ();
	}
	void RewardedVideoAdOpenedEvent()
	{
		NGUIDebug.Log("RewardedVideoAdOpenedEvent");
	}

	void RewardedVideoAdClosedEvent()
	{
		NGUIDebug.Log("RewardedVideoAdClosedEvent");
	}

	void RewardedVideoAvailabilityChangedEvent(bool available)
	{
		NGUIDebug.Log("RewardedVideoAvailabilityChangedEvent " + available);
	}

	void RewardedVideoAdStartedEvent()
	{
		NGUIDebug.Log("RewardedVideoAdStartedEvent");
	}

	void RewardedVideoAdEndedEvent()
	{
		NGUIDebug.Log("RewardedVideoAdEndedEvent");
	}

	void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
		NGUIDebug.Log("RewardedVideoAdRewardedEvent");
		// Runs the callback stored by the latest ShowAd call, so ShowAd must be called before a
		// reward arrives.
		onSuccessEvent.Invoke ();
	}

	void RewardedVideoAdShowFailedEvent(IronSourceError error)
	{
		NGUIDebug.Log("RewardedVideoAdShowFailedEvent");
	}

	private void RequestBanner ()
	{
		// The ad unit id comes from GlobalVariable; the smart banner fits the screen width and
		// sits at the bottom.
		bannerView = new BannerView (GlobalVariable.banneradmob, AdSize.SmartBanner, AdPosition.Bottom);

		bannerView.OnAdLoaded += this.HandleAdLoaded;

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder ().Build ();
		
		// Load the banner with the request.
		
		bannerView.LoadAd (request);
	}

	public void RequestInterstitial ()
	{
		IronSource.Agent.loadInterstitial ();

	}

	public void RequestRewardVideoAds ()
	{
	}

	public void hideBanner(){
		// Both banner methods do nothing until RequestBanner has created the view.
		if (bannerView != null) {
			bannerView.Hide();
		}
	}

	public void showBanner(){
		if (bannerView != null) {
			bannerView.Show();
		}
	}
	
	// Show Reward Video
	public void ShowAd (UnityEvent onSuccessEvent)
	{		
		this.onSuccessEvent = onSuccessEvent;
		// Nothing checks whether a video is available; a failure reaches
		// RewardedVideoAdShowFailedEvent and the callback is not run.
		IronSource.Agent.showRewardedVideo();
	}

	public void ShowInterstitial ()
	{
		// With timerad 30 and a last call at 100 s, a call at 120 s returns early (20 < 30), while
		// a call at 131 s shows the ad.
		if(timecallshowinter > 0 && Time.time - timecallshowinter < GlobalVariable.timerad)
			return;
		// The clock is reset before the readiness check, so a call with no ready ad still starts a
		// new waiting period.
		timecallshowinter = Time.time;

		if(IronSource.Agent.isInterstitialReady()) {
			IronSource.Agent.showInterstitial();
		}		

		NGUIDebug.Log("ShowInterstitial");

		// Loading right away gives the next allowed call a ready ad.
		IronSource.Agent.loadInterstitial();
	}

	public void HandleAdLoaded (object sender, EventArgs args)
	{
		bannerView.Show ();
		MonoBehaviour.print ("HandleAdLoaded event received.");
	}
}
