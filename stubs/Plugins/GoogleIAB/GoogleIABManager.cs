// Stand-in for Prime31's GoogleIABManager: the billing events the game listens to. As the plugin's
// manager object does, it raises them on the main thread in a frame after the call that asked
// (GoogleIAB's answers wait here until this object's next Update).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
#pragma warning disable CS0067 // never raised: billing is supported here
	public static event Action<string> billingNotSupportedEvent;
#pragma warning restore CS0067
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager s_instance;
	static readonly Queue<Action> s_pending = new Queue<Action>();

	/// <summary>An answer for the next frame; the manager object is made when first needed.</summary>
	internal static void Post(Action raise)
	{
		if (s_instance == null)
		{
			var go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<GoogleIABManager>();
		}
		s_pending.Enqueue(raise);
	}

	void Update()
	{
		int count = s_pending.Count;
		for (int i = 0; i < count; i++)
			s_pending.Dequeue()();
	}

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaiseQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null)
			queryInventoryFailedEvent(error);
	}

	internal static void RaisePurchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{
		if (purchaseCompleteAwaitingVerificationEvent != null)
			purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(purchase);
	}

	internal static void RaisePurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error, response);
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null)
			consumePurchaseSucceededEvent(purchase);
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null)
			consumePurchaseFailedEvent(error);
	}
}
