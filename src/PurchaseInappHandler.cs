/*
 * Wraps OpenIAB for Google Play in-app purchases in a single object that persists across scenes.
 * Start keeps only the first instance, subscribes to the billing events, maps each product SKU for
 * the Google store and starts billing. Purchase and PurchaseRemoveAds store a UnityEvent and
 * request a product. When a purchase succeeds, the product is consumed and the stored event is
 * invoked. Every other billing event is only logged.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;
using UnityEngine.Events;

public class PurchaseInappHandler : MonoBehaviour
{
	/// <summary>
	/// Holds the first instance; any later copy destroys itself in Start.
	/// </summary>
	public static PurchaseInappHandler mInstance = null;

	/// <summary>
	/// Holds only the latest request's callback, so a second purchase started before the first
	/// completes replaces it.
	/// </summary>
	private UnityEvent onSuccessEvent;
	void Start ()
	{ // Create Instance
		if (mInstance) {
			Destroy (gameObject);
			return;
		} 
		mInstance = this;
		
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		
		// Each SKU is mapped to the same name for the Google store, which must match the product
		// IDs set up there.
		OpenIAB.mapSku("looper_pelsarex_skipball_199",OpenIAB_Android.STORE_GOOGLE, "looper_pelsarex_skipball_199");
		OpenIAB.mapSku("looper_pelsarex_slow_099",OpenIAB_Android.STORE_GOOGLE, "looper_pelsarex_slow_099");
		OpenIAB.mapSku("looper_pelsarex_passlevel_299",OpenIAB_Android.STORE_GOOGLE, "looper_pelsarex_passlevel_299");
		OpenIAB.mapSku("loope_pelsarex_removeads_399",OpenIAB_Android.STORE_GOOGLE, "loope_pelsarex_removeads_399");
		
		InitBilling ();
		// Keeps the handler and its event subscriptions alive across scene loads.
		DontDestroyOnLoad (this.gameObject);
	}
	/// <summary>
	/// Removes the same handlers that Start added, so a disabled handler gets no billing callbacks.
	/// </summary>
	void OnDisable ()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	public void InitBilling ()
	{
		string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		Dictionary <string,string> sotreKey = new Dictionary<string,string> ();
		sotreKey.Add (OpenIAB_Android.STORE_GOOGLE, publicKey);
		
		OnePF.Options options = new OnePF.Options ();
		options.checkInventoryTimeoutMs = 20000;
		options.discoveryTimeoutMs = 10000;
		// Inventory is not checked at startup; restorepurchase asks for it when called.
		options.checkInventory = false;
		// VERIFY_EVERYTHING makes OpenIAB check purchases against the store public key set in
		// storeKeys.
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE};
		options.availableStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
		options.storeKeys = sotreKey;
		
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		OpenIAB.init (options);	
	}

	public void Purchase(UnityEvent e, int buttonID) {
		onSuccessEvent = e;
		string s = "";
		// Button 0 picks the first SKU string, 1 the second, and any other value the third; the
		// empty string is the payload sent with the request.
		if (buttonID == 0)
			s = "looper_pelsarex_skipball_199";
		else if (buttonID == 1)
			s = "looper_pelsarex_slow_099";
		else
			s = "looper_pelsarex_passlevel_299";

		OpenIAB.purchaseProduct (s, "");
	}

	public void PurchaseRemoveAds(UnityEvent e){
		onSuccessEvent = e;
		string s = "loope_pelsarex_removeads_399";
		OpenIAB.purchaseProduct (s, "");
	}
	
	public void restorepurchase()
	{
		// The result only arrives in queryInventorySucceededEvent, which just logs it and grants
		// nothing.
		OpenIAB.queryInventory ();
			
	}
	
	void successpurchase (string Sku)
	{
		// Does nothing when no purchase request has set a callback.
		if (onSuccessEvent != null)
			onSuccessEvent.Invoke ();
	}

	#region BillingEvent

	object lockpurchase = new object ();

	void billingSupportedEvent ()
	{
		Debug.Log ("billingSupportedEvent");
	}
	
	void billingNotSupportedEvent (string error)
	{
		Debug.Log ("billingNotSupportedEvent: " + error);
	}
	
	void queryInventorySucceededEvent (Inventory inventory)
	{
		Debug.Log ("queryInventorySucceededEvent: " + inventory);
	}
	
	void queryInventoryFailedEvent (string error)
	{
		Debug.Log ("queryInventoryFailedEvent: " + error);
	}
	
	void purchaseSucceededEvent (Purchase purchase)
	{
		Debug.Log ("purchaseSucceededEvent: " + purchase);
		lock (lockpurchase) {
			// The purchase is consumed before the reward runs, so the same product can be bought
			// again; the consume result arrives later in the consume events.
			OpenIAB.consumeProduct (purchase);
			successpurchase (purchase.Sku);
		}
	}
	
	void purchaseFailedEvent (int errorCode, string errorMessage)
	{
		Debug.Log ("purchaseFailedEvent: " + errorMessage);
	}
	
	void consumePurchaseSucceededEvent (Purchase purchase)
	{
		Debug.Log ("consumePurchaseSucceededEvent: " + purchase);
	}
	
	void consumePurchaseFailedEvent (string error)
	{
		Debug.Log ("consumePurchaseFailedEvent: " + error);
	}
	#endregion
}
