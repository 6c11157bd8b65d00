// Stand-in for Prime31's Google IAB plugin (GoogleIAB): there is no Play store here. Billing is
// supported, an inventory query answers the requested products with no purchases and with their details
// from the store's product table (products.csv), and every purchase answers unpaid (purchaseFailedEvent). Only a test's own call to GoogleIABTestHook makes it answer
// otherwise. The answers come as GoogleIABManager's events on the next frame, as the plugin's do.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GoogleIAB
{
	/// <summary>Google's answer for a purchase the user did not pay (BILLING_RESPONSE_RESULT_USER_CANCELED).</summary>
	const int ResponseUserCanceled = 1;

	static bool s_setUp;
	static bool s_logging;
	static int s_lastOrder;

	public static void init(string publicKey)
	{
		s_setUp = true;
		Log("init");
		GoogleIABManager.Post(() => GoogleIABManager.RaiseBillingSupported());
	}

	public static void enableLogging(bool shouldEnable)
	{
		s_logging = shouldEnable;
	}

	public static void unbindService()
	{
		s_setUp = false;
		Log("unbindService");
	}

	public static void queryInventory(string[] skus)
	{
		Log("queryInventory " + string.Join(", ", skus));
		if (!s_setUp)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaiseQueryInventoryFailed("Billing service is not set up: call init first."));
			return;
		}
		var purchases = GoogleIABTestHook.s_owned.Where(p => skus.Contains(p.productId)).ToList();
		var skuInfos = skus.Distinct().Select(GoogleIABTestHook.SkuInfo).ToList();
		GoogleIABManager.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skuInfos));
	}

	public static void purchaseProduct(string sku)
	{
		Log("purchaseProduct " + sku);
		if (!s_setUp || !GoogleIABTestHook.s_paid)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaisePurchaseFailed("Purchase of " + sku + " not paid: there is no Play store here.", ResponseUserCanceled));
			return;
		}
		s_lastOrder++;
		string orderId = "GPA.0000-0000-0000-" + s_lastOrder.ToString("00000");
		string json = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0,\"purchaseToken\":\"token." + orderId + "\"}";
		var purchase = new GooglePurchase(sku, orderId, json, string.Empty);
		GoogleIABTestHook.s_owned.Add(purchase);
		GoogleIABManager.Post(() => GoogleIABManager.RaisePurchaseCompleteAwaitingVerification(json, purchase.signature));
		GoogleIABManager.Post(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
	}

	public static void consumeProduct(string sku)
	{
		Log("consumeProduct " + sku);
		GooglePurchase owned = GoogleIABTestHook.s_owned.FirstOrDefault(p => p.productId == sku);
		if (owned == null)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku));
			return;
		}
		GoogleIABTestHook.s_owned.Remove(owned);
		GoogleIABManager.Post(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(owned));
	}

	static void Log(string text)
	{
		if (s_logging)
			Debug.Log("GoogleIAB: " + text);
	}
}

/// <summary>
/// For tests only: what the stand-in store answers. Untouched, every purchase answers unpaid; a
/// product's details are its row of the store's table (id, title, description, price), else its id alone.
/// </summary>
public static class GoogleIABTestHook
{
	internal static bool s_paid;
	internal static readonly List<GooglePurchase> s_owned = new List<GooglePurchase>();
	static readonly Dictionary<string, GoogleSkuInfo> s_skus = ReadProducts();

	/// <summary>From now on purchases answer paid (true) or unpaid (false, as untouched).</summary>
	public static void AnswerPurchasesPaid(bool paid)
	{
		s_paid = paid;
	}

	/// <summary>Back to untouched: unpaid, nothing owned.</summary>
	public static void Reset()
	{
		s_paid = false;
		s_owned.Clear();
	}

	internal static GoogleSkuInfo SkuInfo(string productId)
	{
		GoogleSkuInfo info;
		return s_skus.TryGetValue(productId, out info) ? info : new GoogleSkuInfo(productId, productId, string.Empty, string.Empty);
	}

	static Dictionary<string, GoogleSkuInfo> ReadProducts()
	{
		using (var reader = new StreamReader(typeof(GoogleIABTestHook).Assembly.GetManifestResourceStream("products.csv")))
			return reader.ReadToEnd().Split('\n').Where(line => line.Trim().Length > 0).Select(line => line.Trim().Split(','))
				.ToDictionary(row => row[0], row => new GoogleSkuInfo(row[0], row[1], row[2], row[3]));
	}
}
