// Stand-in for OpenIAB (OnePF), the in-app billing plug-in: the store answers unpaid. Only a test's own
// call to PayNextPurchase makes the next purchase succeed; a purchase is owned until it is consumed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING,
	}

	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT,
	}

	public class Options
	{
		public int checkInventoryTimeoutMs, discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public string[] prefferedStoreNames, availableStoreNames;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public class Purchase
	{
		public string Sku;

		public override string ToString ()
		{
			return "Purchase " + Sku;
		}
	}

	public class Inventory
	{
		List<Purchase> purchases;

		public Inventory (List<Purchase> purchases)
		{
			this.purchases = purchases;
		}

		public override string ToString ()
		{
			return "Inventory [" + string.Join (", ", purchases) + "]";
		}
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported ()
		{
			billingSupportedEvent?.Invoke ();
		}

		internal static void Inventory (Inventory inventory)
		{
			queryInventorySucceededEvent?.Invoke (inventory);
		}

		internal static void Purchased (Purchase purchase)
		{
			purchaseSucceededEvent?.Invoke (purchase);
		}

		internal static void PurchaseFailed (int code, string message)
		{
			purchaseFailedEvent?.Invoke (code, message);
		}

		internal static void Consumed (Purchase purchase)
		{
			consumePurchaseSucceededEvent?.Invoke (purchase);
		}

		internal static void ConsumeFailed (string error)
		{
			consumePurchaseFailedEvent?.Invoke (error);
		}

		internal static void Reset ()
		{
			billingSupportedEvent = null;
			billingNotSupportedEvent = queryInventoryFailedEvent = consumePurchaseFailedEvent = null;
			queryInventorySucceededEvent = null;
			purchaseSucceededEvent = consumePurchaseSucceededEvent = null;
			purchaseFailedEvent = null;
		}
	}

	public static class OpenIAB
	{
		static Dictionary<string, string> skus = new Dictionary<string, string> ();
		static List<Purchase> owned = new List<Purchase> ();
		static bool payNext;

		// A test's own call: the store takes payment for the next purchase alone.
		public static void PayNextPurchase ()
		{
			payNext = true;
		}

		internal static void Reset ()
		{
			skus.Clear ();
			owned.Clear ();
			payNext = false;
		}

		/// <summary>
		/// storeName is ignored here, so each sku keeps one store sku; OpenIAB keeps a mapping per
		/// store.
		/// </summary>
		public static void mapSku (string sku, string storeName, string storeSku)
		{
			skus [sku] = storeSku;
		}

		public static void init (Options options)
		{
			Debug.Log ("OpenIAB: init with " + string.Join (", ", options.availableStoreNames));
			// Billing is always reported supported, at once; OpenIAB can instead raise
			// billingNotSupportedEvent.
			OpenIABEventManager.BillingSupported ();
		}

		public static void purchaseProduct (string sku, string developerPayload = "")
		{
			if (!skus.ContainsKey (sku)) {
				OpenIABEventManager.PurchaseFailed (-1, "unknown sku " + sku);
			} else if (!payNext) {
				OpenIABEventManager.PurchaseFailed (1, "unpaid: " + skus [sku]);
			} else {
				payNext = false;
				Purchase purchase = new Purchase { Sku = sku };
				owned.Add (purchase);
				OpenIABEventManager.Purchased (purchase);
			}
		}

		public static void consumeProduct (Purchase purchase)
		{
			if (owned.Remove (purchase))
				OpenIABEventManager.Consumed (purchase);
			else
				OpenIABEventManager.ConsumeFailed ("not owned: " + purchase);
		}

		public static void queryInventory ()
		{
			OpenIABEventManager.Inventory (new Inventory (new List<Purchase> (owned)));
		}
	}
}
