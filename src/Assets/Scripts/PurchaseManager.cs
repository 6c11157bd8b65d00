/*
 * Coordinates in-app purchases between game code, a PurchaseEventListener component that talks to
 * the platform store, and LocalSaveDataManager persistence. Request saves the product-to-server ID
 * map and asks the listener for store details. When RequestFinished is later called with the
 * results, it fills the products dictionary that Purchase, AddShopBuyInfo and ResolveShopBuyInfo
 * look up. Each completion callback is held in a single field and cleared after one call, so only
 * one request and one purchase can be pending; a new call replaces the pending callback. Saved
 * receipts are sent to the server one by one by StartNwCmdShopBuy.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson;

public class PurchaseManager : SingletonMonoBehaviour<PurchaseManager>
{
	// 商品情報のリクエスト情報 (端末のプロダクトID と サーバのデータID の対比)
	public class RequestInfo {
		public RequestInfo() {

		}
		public RequestInfo(int id, string productId) {
			this.id = id;
			this.productId = productId;
		}
		public int id { get; set; }
		public string productId { get; set; }
	}
	
	// 商品情報
	public class ProductInfo {
		public ProductInfo(int id, string productId, string title, string description, string price) {
			this.id = id;
			this.productId = productId;
			this.title = title;
			this.description = description;
			this.price = price;
		}
		public int id { get; set; }
		public string productId { get; set; }
		public string title { get; set; }
        public string description { get; set; }
        public string price { get; set; }
    }
	
	public enum Error {
		NoError,
		Unavailable,
		RequestFailed,
		RequestInvalid,
		PurchaseNotFound,
		PurchaseInvalidPrice,
		PurchaseCancelled,
		PurchaseFailed,
		ShopBuyFailed,
	}

	// 課金成功時の情報
	public class PurchaseInfo
	{
		/// <summary>
		/// Defaults to an empty list, so callers receiving the PurchaseError result can read
		/// data.Count without a null check.
		/// </summary>
		public List<NwDataShopBuy> data = new List<NwDataShopBuy>();
	}

    // リクエスト処理完了時のコールバック
	public delegate void RequestCompleted(PurchaseManager.Error error, List<ProductInfo> producs);

    // 購入処理完了時のコールバック
	public delegate void PurchaseCompleted(PurchaseManager.Error error, NetworkManager.Result result, PurchaseManager.PurchaseInfo info);

	// プラットフォーム毎のストア処理から呼ばれるイベント処理
	PurchaseEventListener listener;
	
	// 処理完了時のコールバック
	RequestCompleted requestCompleted;
	/// <summary>
	/// Holds the pending purchase callback; PurchaseFinished invokes it once and then sets it to
	/// null.
	/// </summary>
	PurchaseCompleted purchaseCompleted;

	/// <summary>
	/// Maps store product ID to server ID for the request in flight. SetProductInfoList empties it,
	/// and so does a failed Request.
	/// </summary>
	Dictionary<string,int> tmpProducts = new Dictionary<string,int>();
	/// <summary>
	/// Maps store product ID to store details carrying the server ID. It is filled only by
	/// SetProductInfoList or DebugRequest.
	/// </summary>
	Dictionary<string,ProductInfo> products = new Dictionary<string, ProductInfo>();
    
    //============================================================

	public PurchaseEventListener Listener
	{
		get { return listener; }
	}
	
	/// <summary>
	/// listener exists only after Start has run, so Request and Purchase must not be called before
	/// then.
	/// </summary>
	void Start() {
		// イベントハンドラ生成
		listener = gameObject.AddComponent<PurchaseEventListener>();
    }

	/// <summary>
	/// Replays the last saved request list. If the list is empty, the callback gets NoError and an
	/// empty product list without the store being queried.
	/// </summary>
	public void Launch(RequestCompleted completed)
	{
		var list = SingletonMonoBehaviour<LocalSaveDataManager>.Instance.LoadShopProductInfo();
		LHDebug.Log("@@@@@@@@@@ PurchaseManager.Launch: " + list.requestInfo.Count);
		if (list.requestInfo.Count > 0) {
			Request(list.requestInfo.ToArray(), completed);
		} else {
			if (completed != null) {
				completed(PurchaseManager.Error.NoError, new List<ProductInfo>());
			}
		}
	}

	// 商品情報のリクエスト
	public void Request(RequestInfo[] infos, RequestCompleted completed)
	{
		// Clearing products means Purchase reports PurchaseNotFound until this request's results
		// arrive.
		tmpProducts.Clear();
		products.Clear();

		// 処理終了時のコールバック設定
		requestCompleted = completed;

		// ローカルレコードに保存
		var list = new List<RequestInfo>();
		list.AddRange(infos);
		// The list is saved before the IDs are checked, so Launch replays it even when this call
		// ends in RequestInvalid.
		SingletonMonoBehaviour<LocalSaveDataManager>.Instance.SaveShopProductInfo(list);

		LHDebug.Log("@@@@@@@@@@ ??? PurchaseManager.Request: " + requestCompleted);
        // プラットフォームに依存したリクエスト
		List<string> productIds = new List<string>();
		for (int i = 0; i < infos.Length; i++) {
			// Dictionary.Add throws on a repeated or null product ID; for example, two entries
			// both using "p1" fail on the second. The map is then cleared, RequestInvalid is
			// reported with an empty list, and the store is not queried.
			try {
				tmpProducts.Add(infos[i].productId, infos[i].id);
			} catch (Exception e) {
				LHDebug.Log("RequestException: " + e.ToString());
				tmpProducts.Clear();
				RequestError(PurchaseManager.Error.RequestInvalid);
				return;
			}
			productIds.Add(infos[i].productId);
		}
		// Results arrive asynchronously through RequestFinished, not as a return value.
		listener.Request(productIds.ToArray());
    }

	// デバッグ用の商品情報リクエスト
	void DebugRequest(RequestInfo[] infos) {
		var list = new List<ProductInfo>();
		for (int i = 0; i < infos.Length; i++) {
			ProductInfo info = PurchaseDebug.debugBeforeProductInfos[i];
			list.Add(info);
			products[infos[i].productId] = new ProductInfo(infos[i].id, info.productId, info.title, info.description, info.price);
		}
		requestCompleted(PurchaseManager.Error.NoError, list);
		requestCompleted = null;
	}

	// 商品リストをセットし直す
	public void SetProductInfoList(List<ProductInfo> infos) {
		// Only products named in the pending request are kept; other IDs returned by the store are
		// ignored. The server ID is also written back into the caller's object. For example, with
		// tmpProducts {"p1": 4}, a store entry for p1 is stored with id 4 and its own id becomes 4
		// before the callback sees the list.
		foreach (var info in infos) {
			if (tmpProducts.ContainsKey(info.productId)) {
				products[info.productId] = new ProductInfo(tmpProducts[info.productId], info.productId, info.title, info.description, info.price);
				info.id = tmpProducts[info.productId];
			}
		}
		// After this, a repeated call for the same request finds no mappings and adds nothing.
		tmpProducts.Clear();
	}

	public void RequestFinished(Error error, List<ProductInfo> infos)
	{
		LHDebug.Log("@@@@@@@@@@ ??? RequestFinished: " + infos.Count);
		LHDebug.Log("@@@@@@@@@@ ??? " + requestCompleted);
		// With no pending callback, the results are dropped and products stays unchanged; a second
		// RequestFinished for the same request is ignored this way.
		if (requestCompleted != null) {
			SetProductInfoList(infos);
			LHDebug.Log("@@@@@@@@@@ ??? RequestCompleted: " + error);
			requestCompleted(error, infos);
			requestCompleted = null;
		}
	}

	/// <summary>
	/// Goes through RequestFinished so the pending callback is invoked and cleared exactly as on
	/// success, just with no products.
	/// </summary>
	public void RequestError(Error error)
	{
		RequestFinished(error, new List<ProductInfo>());
	}

	// 購入商品の検索とリクエスト
	public void Purchase(string productId, PurchaseManager.PurchaseCompleted completed) {
		LHDebug.Log("PurchaseManager.Purchase: ");
		LHDebug.Log("productId: " + productId);

		// 処理終了時のコールバック設定
		purchaseCompleted = completed;

		if (products.ContainsKey(productId)) {
		  listener.Purchase(productId, products[productId].price);
        }
        else {
          // 見つからなかった
          PurchaseFinished(PurchaseManager.Error.PurchaseNotFound);
        }
	}

	// デバッグ購入処理 
    void DebugPurchase(string productId, string price) {
      Error error = PurchaseManager.Error.PurchaseFailed;

      PurchaseInfo info = new PurchaseInfo();
      info.data = new List<NwDataShopBuy>();

      for (int i = 0; i < PurchaseDebug.debugRequestInfos.Length; i++) {
        if (PurchaseDebug.debugAfterProductInfos[i].productId == productId) {
          // 価格チェック
          if (PurchaseDebug.debugAfterProductInfos[i].price == price) {
            NwDataShopBuy data = new NwDataShopBuy();
            data._00 = PurchaseDebug.debugItemInfos[i].type;
            data._01 = PurchaseDebug.debugItemInfos[i].id;
            data._02 = PurchaseDebug.debugItemInfos[i].num;
            info.data.Add(data);
            LHDebug.Log(i + ":  _00: " + data._00 + " _01: " + data._01 + " _02: " + data._02);
            error = PurchaseManager.Error.NoError;
          }
          else {
            error = PurchaseManager.Error.PurchaseInvalidPrice;
          }
          break;
        }
      }

      PurchaseFinished(error, new NetworkManager.Result(), info);
    }

	//----------------------------------------
	
	public void PurchaseFinished(Error error)
    {
		LHDebug.Log("PurchaseManager.Purchase: ");
		if (purchaseCompleted != null) {
			PurchaseError(error);
			purchaseCompleted = null;
		}
    }
	
	/// <summary>
	/// One-shot: a second call after completion finds the field null and does nothing.
	/// </summary>
	public void PurchaseFinished(Error error, NetworkManager.Result result, PurchaseInfo info) {
	    if (purchaseCompleted != null) {
			purchaseCompleted(error, result, info);
			purchaseCompleted = null;
        }
    }
	
	public void PurchaseError(Error error)
	{
		PurchaseFinished(error, new NetworkManager.Result(), new PurchaseInfo());
	}

	/// <summary>
	/// Stores signed data and a signature with an empty receipt. productId must already be in
	/// products, or the dictionary indexer throws.
	/// </summary>
	public void AddShopBuyInfo(string productId, string signedData, string signature) {
		SingletonMonoBehaviour<LocalSaveDataManager>.Instance.AddShopBuyInfo(string.Empty,
			signedData, signature, products[productId].id, products[productId].price);
	}
	
	/// <summary>
	/// An unknown product is queued with id -1, an empty price and its product ID, so
	/// ResolveShopBuyInfo can fill them in once products is loaded.
	/// </summary>
	public void AddShopBuyInfo(string productId, string receipt) {
		if (products.ContainsKey(productId)) {
			SingletonMonoBehaviour<LocalSaveDataManager>.Instance.AddShopBuyInfo(receipt,
				string.Empty, string.Empty, products[productId].id, products[productId].price);
		} else {
			SingletonMonoBehaviour<LocalSaveDataManager>.Instance.AddShopBuyInfo(receipt,
				string.Empty, string.Empty, -1, string.Empty, productId);
		}
	}
	
	/// <summary>
	/// Fills the server ID and price into each queued entry whose product is now known, then blanks
	/// productId to mark it resolved. Entries still unknown keep id -1.
	/// </summary>
	public void ResolveShopBuyInfo() {
		var info = SingletonMonoBehaviour<LocalSaveDataManager>.Instance.LoadShopBuyInfo();
		foreach (var data in info.datas) {
			if (!string.IsNullOrEmpty(data.productId) && products.ContainsKey(data.productId)) {
				data.id = products[data.productId].id;
				data.price = products[data.productId].price;
				data.productId = string.Empty;
			}
		}
		SingletonMonoBehaviour<LocalSaveDataManager>.Instance.SaveShopBuyInfo(info);
	}
	
	/// <summary>
	/// Coroutine that sends queued receipts to the server oldest first, always taking datas[0]. It
	/// waits for the network to be idle and shows the connecting effect meanwhile.
	/// </summary>
	public IEnumerator StartNwCmdShopBuy(bool isPurchase = false)
	{
		LHDebug.Log("@@@@@@@@@@ StartNwCmdShopBuy: " + isPurchase);
		
		// 通信動作中は待機
		PurchaseManager.Error error = PurchaseManager.Error.NoError;
		PurchaseInfo purchaseInfo = new PurchaseInfo();
		purchaseInfo.data = new List<NwDataShopBuy>();
		NetworkManager.Result purchaseResult = new NetworkManager.Result();
		
		LHDebug.Log("@@@@@@@@@@ begin NetworkManager.Instance.IsBusy: " + NetworkManager.Instance.IsBusy);
		while (NetworkManager.Instance.IsBusy) {
			yield return null;
		}
		LHDebug.Log("@@@@@@@@@@ end NetworkManager.Instance.IsBusy: " + NetworkManager.Instance.IsBusy);

		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
		var info = LocalSaveDataManager.Instance.LoadShopBuyInfo();
		bool quit = false;

		LHDebug.Log("@@@@@@@@@@ info.datas.Count: " + info.datas.Count);
		while (info.datas.Count > 0) {
			LHDebug.Log("@@@@@@@@@@ : " + info.datas[0].receipt);
			var data = info.datas[0];
			// Entries with an unresolved ID (-1) are removed without being sent. RemoveShopBuyInfo
			// returns the updated queue, which lets the loop advance.
			if (data.id < 0) {
				info = SingletonMonoBehaviour<LocalSaveDataManager>.Instance.RemoveShopBuyInfo(data.receipt, data.signedData, data.signature, data.id);
				continue;
			}
			
			var cmd = new NwCmdShopBuy(data.receipt, data.signedData, data.signature, data.id);
			bool isEnd = false;
			
			// Success removes the entry and updates the paid currency for every returned item of
			// type 1.
			SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, (NetworkManager.Result result) => {
				if (result.Error == NetworkError.NoError) {
					info = SingletonMonoBehaviour<LocalSaveDataManager>.Instance.RemoveShopBuyInfo(data.receipt, data.signedData, data.signature, data.id);
					LHDebug.Log("StartRetryNwCmdShopBuyCoroutine: " + cmd.outParam._01.Length);
					// アイテムログ追加処理 
					for (int j = 0; j < cmd.outParam._01.Length; j++) {
						if (cmd.outParam._01[j]._00 == /*EXT_NC_TYPE.SITEM*/1) {
							// The purchased amount is the new paid total minus the old one. For
							// example, an old toll of 100 and a server value of 220 give 120, the
							// toll becomes 220, and the total becomes free + 220.
							int purhaseAmount = cmd.outParam._01[j]._02 - CommonDataManager.Instance.m_UserData.m_WebMonneyToll;
							LHDebug.Log("@@@@@@@@@@ PurchaseManager amount: " + purhaseAmount);
							CommonDataManager.Instance.m_UserData.m_WebMonneyToll = cmd.outParam._01[j]._02;
							CommonDataManager.Instance.m_UserData.m_WebMonney = CommonDataManager.Instance.m_UserData.m_WebMonneyFree + CommonDataManager.Instance.m_UserData.m_WebMonneyToll;
							KpiSendWrapper.SendEvent(new Kpi.Payment("crystal", purhaseAmount, data.price));
						}
					}
				} else if (result.Error == NetworkError.EarlyReceiptBuy) {
					info = SingletonMonoBehaviour<LocalSaveDataManager>.Instance.RemoveShopBuyInfo(data.receipt, data.signedData, data.signature, data.id);
                } else {
                    // Any other error keeps the entry queued for a later run and stops the loop;
                    // the failed result is passed to the purchase callback.
                    purchaseResult = result;
					quit = true;
				}
				isEnd = true;
			});
			// The network callback replaces info, so the Count check at the top of the loop sees
			// the shrunken queue.
			while (!isEnd) {
				yield return null;
			}
			LHDebug.Log("@@@@@@@@@@ StartRetryNwCmdShopBuyCoroutine now: " + info.datas.Count + " " + quit);
			if (quit) {
				break;
			}
		}

		// Reloaded only to log how many entries remain.
		info = SingletonMonoBehaviour<LocalSaveDataManager>.Instance.LoadShopBuyInfo();
		LHDebug.Log("@@@@@@@@@@ StartRetryNwCmdShopBuyCoroutine end: " + info.datas.Count);

		LHDebug.Log("@@@@@@@@@@ isPurchase: " + isPurchase);
		SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
		
		// error stays NoError and purchaseInfo stays empty here. Only purchaseResult differs,
		// holding the failed network result if the loop stopped early.
		if (isPurchase) {
			PurchaseFinished(error, purchaseResult, purchaseInfo);
		}
    }

}
