// Stand-in for Google Mobile Ads (AdMob): a banner that loads at once when asked and is shown or
// hidden; nothing is displayed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public enum AdPosition
	{
		Bottom,
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class BannerView
	{
		string adUnitId;
		AdPosition position;

		public event EventHandler<EventArgs> OnAdLoaded;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd (AdRequest request)
		{
			Debug.Log ("BannerView: " + adUnitId + " loaded");
			OnAdLoaded?.Invoke (this, EventArgs.Empty);
		}

		public void Show ()
		{
			Debug.Log ("BannerView: shown at " + position);
		}

		public void Hide ()
		{
			Debug.Log ("BannerView: hidden");
		}
	}
}
