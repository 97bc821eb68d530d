// Stand-in for the Facebook SDK (Facebook.Unity): Init completes at once.
using System;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init (Action onInitComplete = null, Action<bool> onHideUnity = null)
		{
			IsInitialized = true;
			Debug.Log ("FB: initialized");
			onInitComplete?.Invoke ();
		}

		/// <summary>
		/// Only logs here; the SDK logs an app activation event.
		/// </summary>
		public static void ActivateApp ()
		{
			Debug.Log ("FB: app activated");
		}

		internal static void Reset ()
		{
			IsInitialized = false;
		}
	}
}
