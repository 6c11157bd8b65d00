/*
 * Drives Google Play in-app billing through the GoogleIAB plugin for the PurchaseManager
 * singleton. Request and Purchase both start with a queryInventory call, and the query callback
 * branches on isPurchase. In request mode it builds product infos and consumes owned purchases; in
 * purchase mode it checks the returned SKU's ID and price before buying. Purchases are consumed
 * one at a time in ConsumeProducts, which then runs the manager's shop-buy command. The busy and
 * wait flags are shared by the entry points, the plugin callbacks and the pause handler. Failed
 * queries and consumes call Init again, up to retryCountMax times.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchaseEventListener : MonoBehaviour
{
	#region member
	/// <summary>
	/// Changed only by the billing supported/not supported events. Until billingSupportedEvent
	/// arrives it is false, so Request and Purchase fail with Unavailable.
	/// </summary>
	private bool isAvailable;
	public bool IsAvailable
	{
		get { return isAvailable; }
	}
	
	/// <summary>
	/// MyLog replaces this text and AddLog appends to it, so LastLog holds everything logged since
	/// the last MyLog call.
	/// </summary>
	private string lastLog = "";
	public string LastLog {
		get { return lastLog; }
		set { lastLog = value; }
	}
	
	/// <summary>
	/// True from Request/Purchase until an error or finish path clears it. Read by
	/// billingSupportedEvent and OnApplicationPause.
	/// </summary>
	private bool isBusy;
	/// <summary>
	/// True while a plugin call awaits its callback. DelayedEndConnect polls it.
	/// </summary>
	private bool isWaitCallback;
	/// <summary>
	/// Holds ConsumeProducts' inner wait loop until a consume callback clears it.
	/// </summary>
	private bool isConsumeBusy;
	/// <summary>
	/// Set while the shop-buy command runs, so DelayedEndConnect does not end the connection during
	/// it.
	/// </summary>
	private bool isShopBuyBusy;
	/// <summary>
	/// Selects which queryInventory handler runs.
	/// </summary>
	private bool isPurchase;
	/// <summary>
	/// Saved by PurchaseSub and checked by PurchaseProduct once the query returns.
	/// </summary>
	private string productId;
	private string price;
	private int retryCount;
	
	private void MyLog(string log)
	{
		lastLog = log;
		
		LHDebug.Log(log);
	}
	private void AddLog(string log)
	{
		lastLog += log;
		
		LHDebug.Log(log);
	}
	
	void Start()
	{
		isBusy = false;
		Init();
	}

	void OnDestroy()
	{
		GoogleIAB.unbindService();
		
		MyLog( "@@@@@@@@@@ GoogleIAB.unbindService()" );
	}

	/// <summary>
	/// lastProductIds is kept so RequestProduct can repeat this query later. Passing a null array
	/// throws at .Length.
	/// </summary>
	public void Request( string[] productIds )
	{
		AddLog( "@@@@@@@@@@ PurchaseEventListener Request: " + productIds.Length );

		if( isAvailable == true ) {
			lastProductIds.Clear();
			foreach( var productId in productIds ) {
				lastProductIds.Add(productId);
				AddLog("@@@@@@@@@@ productId: " + productId);
			}
	
			isBusy = true;
			isPurchase = false;
			retryCount = 0;
			RequestSub( productIds );
		} else {
			RequestError( PurchaseManager.Error.Unavailable );
		}
	}

	void RequestSub( string[] productIds )
	{
		AddLog( "@@@@@@@@@@ RequestSub: " + productIds.Length );

		// Cleared before each query so owned purchases from an earlier result are not consumed
		// twice.
		purchaseProductList.Clear();
		GoogleIAB.queryInventory( productIds );
		
		isWaitCallback = true;
	}
	
	public void Purchase(string productId, string price)
	{
		AddLog( "@@@@@@@@@@ PurchaseEventListener Purchase: " + productId + " " + price );
		
		if( isAvailable == true ) {
			isBusy = true;
			isPurchase = true;
			retryCount = 0;
			PurchaseSub(productId, price);
		} else {
			PurchaseError(PurchaseManager.Error.Unavailable);
		}
	}
	
	/// <summary>
	/// Queries only the one ID, so a valid result leaves exactly one entry in productInfoList,
	/// which PurchaseProduct checks.
	/// </summary>
	void PurchaseSub(string productId, string price)
	{
		AddLog( "@@@@@@@@@@ PurchaseSub: " + productId + " " + price );
		
		this.productId = productId;
		this.price = price;
		
		List<string> productIds = new List<string>();
		productIds.Add(productId);
		GoogleIAB.queryInventory( productIds.ToArray() );
		
		isWaitCallback = true;
	}

	void RequestError( PurchaseManager.Error error )
	{
		MyLog( "@@@@@@@@@@ RequestError: " + error );

		isBusy = false;
		isPurchase = false;
		SingletonMonoBehaviour<PurchaseManager>.Instance.RequestError( error );
	}
	
	void PurchaseError(PurchaseManager.Error error)
	{
		MyLog( "@@@@@@@@@@ PurchaseError: " + error );
		
		isBusy = false;
		isPurchase = false;
		SingletonMonoBehaviour<PurchaseManager>.Instance.PurchaseError(error);
	}
	
	private string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";	
	
	List<string> lastProductIds = new List<string>();
	List<GooglePurchase> purchaseProductList = new List<GooglePurchase>();
	List<PurchaseManager.ProductInfo> productInfoList = new List<PurchaseManager.ProductInfo>();
	/// <summary>
	/// With 3, retryCount goes 0→1→2→3 over three failures, each of which calls Init again. The
	/// fourth consecutive failure reports the error and resets the count to 0.
	/// </summary>
	private int retryCountMax = 3;
	
	/// <summary>
	/// Called at Start, on each retry, and on resume when billing is unavailable. The outcome
	/// arrives through billingSupportedEvent or billingNotSupportedEvent.
	/// </summary>
	void Init()
	{
		MyLog( "@@@@@@@@@@ 1.Init()" );

		GoogleIAB.init(publicKey);
		GoogleIAB.enableLogging(true);
	}
	
	/// <summary>
	/// Re-queries the last requested IDs after re-initialisation or resume. With none stored, it
	/// reports the current productInfoList as finished.
	/// </summary>
	void RequestProduct()
	{
		MyLog( "@@@@@@@@@@ 2.RequestProduct()" );

		if( lastProductIds.Count > 0 ) {
			RequestSub(lastProductIds.ToArray());
		} else {
			SingletonMonoBehaviour<PurchaseManager>.Instance.RequestFinished(PurchaseManager.Error.NoError, productInfoList);
		}
	}

	/// <summary>
	/// Takes the head of purchaseProductList, removes it at once, then waits for a consume callback
	/// to clear isConsumeBusy. A consume failure empties the list, so the loop ends after the
	/// current item. It then runs the manager's shop-buy command. Only request mode reports
	/// RequestFinished here, and both modes clear isBusy.
	/// </summary>
	IEnumerator ConsumeProducts()
	{
		AddLog( "@@@@@@@@@@ 3.begin ComsumeProducts" );

		while( purchaseProductList.Count > 0 ) {
			AddLog("@@@@@@@@@@ purchaseProdutList.Count: " + purchaseProductList.Count);
			isConsumeBusy = true;
			isWaitCallback = true;
			GoogleIAB.consumeProduct(purchaseProductList[0].productId);		
			purchaseProductList.RemoveAt(0);
			while (isConsumeBusy == true) {
				yield return null;
			}
		}
		
		isShopBuyBusy = true;
		yield return StartCoroutine(SingletonMonoBehaviour<PurchaseManager>.Instance.StartNwCmdShopBuy(isPurchase));

		isShopBuyBusy = false;
		AddLog("@@@@@@@@@@ ??? isPurchase: " + isPurchase);
		if (isPurchase == false) {
			AddLog("@@@@@@@@@@ ??? productInfoList: " + productInfoList.Count);
			SingletonMonoBehaviour<PurchaseManager>.Instance.RequestFinished(PurchaseManager.Error.NoError, productInfoList);
		}
		isBusy = false;
		isPurchase = false;

		AddLog( "@@@@@@@@@@ 3.end ComsumeProducts" );
	}
	
	/// <summary>
	/// Requires exactly one product info whose ID equals the saved productId, otherwise
	/// PurchaseNotFound. Its price must equal the caller's price string exactly ("500" vs "600"
	/// fails), otherwise PurchaseInvalidPrice.
	/// </summary>
	void PurchaseProduct()
	{
		AddLog( "@@@@@@@@@@ 4.PurchaseProduct" );

		if (productInfoList.Count == 1 && productInfoList[0].productId == productId) {
			if (productInfoList[0].price == price) {
				AddLog("@@@@@@@@@@ purchaseProduct: ");
				GoogleIAB.purchaseProduct(productId);
				isWaitCallback = true;
			} else {
				PurchaseError(PurchaseManager.Error.PurchaseInvalidPrice);
			}
		} else {
			PurchaseError(PurchaseManager.Error.PurchaseNotFound);
		}
	}
	#endregion
	
	#region event
	/// <summary>
	/// Handlers are attached here and detached in OnDisable, so callbacks are only received while
	/// the component is enabled.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	/// <summary>
	/// If a call was in progress when billing came up, for example a retry after Init, the query is
	/// resumed through RequestProduct.
	/// </summary>
	void billingSupportedEvent()
	{
		AddLog("@@@@@@@@@@ billingSupportedEvent");
		
		isAvailable = true;
		if (isBusy == true) {
		    RequestProduct();
		}
	}

	void billingNotSupportedEvent(string error)
	{
		AddLog("@@@@@@@@@@ billingNotSupportedEvent: " + error);
		
		isAvailable = false;
	}

	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		MyLog( "@@@@@@@@@@ queryInventorySucceededEvent() isPurchase: " + isPurchase );

		isWaitCallback = false;
		AddLog( "@@@@@@@@@@ 1. isWaitCallback false" );
		
		if (isPurchase == true) {
		    queryInventorySucceededEvent_purchase(purchases, skus);
		} else {
		    queryInventorySucceededEvent_request(purchases, skus);
		}
		// Reset after either branch, so later failures get a fresh set of retries.
		retryCount = 0;
	}

	/// <summary>
	/// Owned, unconsumed purchases found here are kept. purchaseSucceededEvent appends the new
	/// purchase and consumes the whole list together.
	/// </summary>
	void queryInventorySucceededEvent_purchase(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		AddLog(string.Format("@@@@@@@@@@ queryInventorySucceededEvent_purchase. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));

		productInfoList.Clear();
		foreach (GoogleSkuInfo skuInfo in skus) {
			AddLog("@@@@@@@@@@ " + skuInfo.productId + " " + skuInfo.price);
			productInfoList.Add(new PurchaseManager.ProductInfo(-1, skuInfo.productId, skuInfo.title, skuInfo.description, skuInfo.price));
			MobageAdSDK.RegisterIABBillingProduct(skuInfo);
		}
    	
		if( purchases.Count > 0 ) {
			purchaseProductList = new List<GooglePurchase>(purchases);
		}
		
		PurchaseProduct();
	}
	
	/// <summary>
	/// With owned purchases, the product infos go to the manager first and the purchases are then
	/// consumed; RequestFinished comes later from ConsumeProducts. Without them, the result is
	/// reported immediately.
	/// </summary>
	void queryInventorySucceededEvent_request(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		AddLog(string.Format("@@@@@@@@@@ queryInventorySucceededEvent_request. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		
		productInfoList.Clear();
		foreach (GoogleSkuInfo skuInfo in skus) {
			AddLog("@@@@@@@@@@ " + skuInfo.productId + " " + skuInfo.price);
			productInfoList.Add(new PurchaseManager.ProductInfo(-1, skuInfo.productId, skuInfo.title, skuInfo.description, skuInfo.price));
			MobageAdSDK.RegisterIABBillingProduct(skuInfo);
		}

		if( purchases.Count > 0 ) {
			SingletonMonoBehaviour<PurchaseManager>.Instance.SetProductInfoList(productInfoList);
			
			purchaseProductList = new List<GooglePurchase>(purchases);
			StartCoroutine(ConsumeProducts());
		} else {
			SingletonMonoBehaviour<PurchaseManager>.Instance.RequestFinished(PurchaseManager.Error.NoError, productInfoList);
			isBusy = false;
		}
	}
	
	/// <summary>
	/// Both modes retry through Init while retries remain. After that, purchase mode reports
	/// PurchaseFailed, and request mode reports RequestFailed with an empty list.
	/// </summary>
	void queryInventoryFailedEvent(string error)
	{
		AddLog("@@@@@@@@@@ queryInventoryFailedEvent: " + error);
		AddLog("@@@@@@@@@@ retryCount: " + retryCount);
		
		isWaitCallback = false;
		AddLog( "@@@@@@@@@@ 2. isWaitCallback false" );

		if (isPurchase == true) {
			if (retryCount < retryCountMax) {
				Init();
				retryCount++;
			} else {
				PurchaseError(PurchaseManager.Error.PurchaseFailed);
				isBusy = false;
				retryCount = 0;
			} 
		} else {
			if (retryCount < retryCountMax) {
				Init();
				retryCount++;
			} else {
				SingletonMonoBehaviour<PurchaseManager>.Instance.RequestFinished(PurchaseManager.Error.RequestFailed, new List<PurchaseManager.ProductInfo>());
				isBusy = false;
				retryCount = 0;
			}
		}
	}

	/// <summary>
	/// Only logged; no verification is done here.
	/// </summary>
	void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		AddLog("@@@@@@@@@@ purchaseCompletedAwaitingVerificationEvent: " + purchaseData);
	}

	/// <summary>
	/// The receipt is recorded with the manager before consuming. The purchase joins any owned ones
	/// in purchaseProductList for ConsumeProducts.
	/// </summary>
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		AddLog("@@@@@@@@@@ purchaseSucceededEvent: " + purchase);
    		
		isWaitCallback = false;
		AddLog( "@@@@@@@@@@ 3. isWaitCallback false" );

		SingletonMonoBehaviour<PurchaseManager>.Instance.AddShopBuyInfo(purchase.productId, purchase.originalJson, purchase.signature);
		
		MobageAdSDK.SendBillingEvent(purchase.orderId, purchase.productId, 0);
		purchaseProductList.Add(purchase);
		StartCoroutine(ConsumeProducts());
	}

	/// <summary>
	/// Reported through PurchaseFinished rather than PurchaseError.
	/// </summary>
	void purchaseFailedEvent(string error, int response)
	{
		AddLog("@@@@@@@@@@ purchaseFailedEvent: " + error + ", response: " + response);
		
		isWaitCallback = false;
		AddLog( "@@@@@@@@@@ 4. isWaitCallback false" );

		SingletonMonoBehaviour<PurchaseManager>.Instance.PurchaseFinished(PurchaseManager.Error.PurchaseFailed);
		isPurchase = false;
		isBusy = false;
	}

	/// <summary>
	/// Clearing isConsumeBusy releases ConsumeProducts to take the next purchase.
	/// </summary>
	void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		AddLog("@@@@@@@@@@ begin consumePurchaseSucceededEvent: " + purchase);

		SingletonMonoBehaviour<PurchaseManager>.Instance.AddShopBuyInfo(purchase.productId, purchase.originalJson, purchase.signature);

		isConsumeBusy = false;
		retryCount = 0;
		
		isWaitCallback = false;
		AddLog( "@@@@@@@@@@ 5. isWaitCallback false" );

		AddLog("@@@@@@@@@@ end consumePurchaseSucceededEvent: " + purchaseProductList.Count);
	}

	/// <summary>
	/// Emptying the list stops ConsumeProducts after its current wait. Once retries are spent,
	/// PurchaseError is reported even in request mode.
	/// </summary>
	void consumePurchaseFailedEvent(string error)
	{
		AddLog("@@@@@@@@@@ consumePurchaseFailedEvent: " + error);

		purchaseProductList.Clear();
		isConsumeBusy = false;
		
		isWaitCallback = false;
		AddLog( "@@@@@@@@@@ 6. isWaitCallback false" );

		if (retryCount < retryCountMax) {
			Init();
			retryCount++;
		} else {
			PurchaseError(PurchaseManager.Error.PurchaseFailed);
			retryCount = 0;
		}
	}
	
	/// <summary>
	/// Acts only on resume. A busy listener waits briefly for its callback. Otherwise, stale
	/// consume state is dropped and products are re-queried, or billing is re-initialised.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (pause == true) { return; }
		
		if (isBusy == true) {
			AddLog( "@@@@@@@@@@ OnApplicationPause: isBusy..." );
			AddLog( "@@@@@@@@@@ isWaitCallback: " + isWaitCallback );
			StartCoroutine(DelayedEndConnect());
		} else {
			isConsumeBusy = false;
			purchaseProductList.Clear();
			if (IsAvailable) {
				RequestProduct();
			} else {
				Init();
			}
		}
	}
	
	/// <summary>
	/// Checks three times at one-second intervals, with count going 2, 1, 0. It stops early once
	/// the callback has arrived or the shop-buy command is running. If still waiting after about
	/// three seconds, it ends the connection effect.
	/// </summary>
	IEnumerator DelayedEndConnect() {
		int count = 3;
		bool endConnect = true;
		while (count-- > 0) {
			yield return new WaitForSeconds(1.0f);
			AddLog( "@@@@@@@@@@ DelayedEndConnect isWaitCallback: " + isWaitCallback + " " + count );
			if (isWaitCallback == false || isShopBuyBusy == true) {
				endConnect = false;
				break;
			}
		}

		if (endConnect == true) {
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);	
		}
	}
	#endregion
}
