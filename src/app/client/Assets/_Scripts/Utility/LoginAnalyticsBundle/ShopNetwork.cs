/*
 * Handles the shop's server commands and the store purchase flow. Loading the item list takes two
 * steps. First NwCmdShopList is requested from the server. Then its product ids are passed to
 * PurchaseManager, and only items whose store price, reduced to its digits, equals the server
 * price _10 are kept in the static shopItemList. The completion delegate and the server result are
 * held in instance fields between the two asynchronous steps. The stamina, continue and
 * unit-storage commands each refresh moneyInfo and copy the free, toll and total amounts into
 * CommonDataManager's user data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ShopNetwork
{
    /// <summary>
    /// Holds the two currency amounts returned by a shop command; getTotal is their sum.
    /// </summary>
    public class ShopMoneyInfo
    {
        public int webMoneyToll;
        public int webMoneyfree;

        public ShopMoneyInfo(int toll, int free)
        {
            webMoneyToll = toll;
            webMoneyfree = free;
        }

        public int getTotal
        {
            get
            {
                return webMoneyToll + webMoneyfree;
            }
        }
    }

    public delegate void PurchaseFinished(NetworkManager.Result result, PurchaseManager.Error error);
    /// <summary>
    /// Passed unchanged to the NwCmdShopList constructor for every list request.
    /// </summary>
    private int shopType = 4;
    private string signedData;
    private string signature;
    private string receipt;
    private string iosProductId;
    private ShopMoneyInfo moneyInfo;

    /// <summary>
    /// Static, so every ShopNetwork instance sees the same list. It is null until a list load
    /// completes, and each store response replaces it entirely.
    /// </summary>
    private static NwCmdShopList.Data00[] shopItemList;
    /// <summary>
    /// Maps each store product id to the price string the store returned; it is cleared and
    /// refilled on every successful store response.
    /// </summary>
    static Dictionary<string, string> priceDict = new Dictionary<string, string>();

    /// <summary>
    /// Set only after the server step succeeds, then called by convertItemList once the store step
    /// finishes.
    /// </summary>
    private NetworkManager.CompletedDelegate get_list_end_del = null;

    /// <summary>
    /// ショップのお金の情報
    /// </summary>
    /// <value>The get money info.</value>
    public ShopMoneyInfo GetMoneyInfo
    {
        get
        {
            return moneyInfo;
        }
    }
    /// <summary>
    /// ショップに並んでるアイテムリスト
    /// </summary>
    /// <value>The get item list.</value>
    public NwCmdShopList.Data00[] GetItemList
    {
        get
        {
            return shopItemList;
        }
    }

    /// <summary>
    /// 課金用UIの情報を取得
    /// </summary>
    /// <param name="del">Call back.</param>
    public void StartNwCmdShopList(NetworkManager.CompletedDelegate del)
    {
        // Runs the server list request. On success the store lookup continues the flow, and del is
        // called later from convertItemList, or from StartPurhcaseList if the store fails.
        NwCmdShopList shopList_cmd = new NwCmdShopList(shopType);

        SingletonMonoBehaviour<NetworkManager>.Instance.Request(shopList_cmd, result =>
        {
            if (result.Error == NetworkError.NoError)
            {
                var tmpItemList = shopList_cmd.outParam._00;
                get_list_end_del = del;
                // Kept so that convertItemList can pass the server's result to the callback after
                // the store step.
                tmp_result = result;
                StartPurhcaseList(tmpItemList, del);
            }
            else
            {
                // When the server fails, the store is never queried and the callback gets the
                // server result at once.
                if (del != null)
                {
                    del(result);
                }
            }
        });
    }

    NetworkManager.Result tmp_result;

    private void StartPurhcaseList(NwCmdShopList.Data00[] tmpItemList, NetworkManager.CompletedDelegate del = null)
    {
        var requestList = new List<PurchaseManager.RequestInfo>();
        for (int i = 0; i < tmpItemList.Length; i++)
        {
            // Each request pairs _00 with _02; _02 is also the product id matched in
            // convertItemList.
            requestList.Add(new PurchaseManager.RequestInfo(tmpItemList[i]._00, tmpItemList[i]._02));
        }

        SingletonMonoBehaviour<PurchaseManager>.Instance.Request(requestList.ToArray(), (PurchaseManager.Error error, List<PurchaseManager.ProductInfo> producs) =>
        {
            if (error == PurchaseManager.Error.NoError)
            {
                convertItemList(tmpItemList, producs);
            }
            else
            {
                // Store errors are moved into the NetworkError range by adding 40000, so store
                // error 3 arrives as 40003. shopItemList and priceDict are left unchanged.
                NetworkManager.Result errorResult = new NetworkManager.Result((NetworkError)(40000 + (int)error), string.Empty, string.Empty, string.Empty);
                if (del != null)
                    del(errorResult);
            }
        });
    }

    private void convertItemList(NwCmdShopList.Data00[] tmpItemList, List<PurchaseManager.ProductInfo> infos)
    {
        var shopItems = new List<NwCmdShopList.Data00>();
        for (int i = 0; i < tmpItemList.Length; i++)
        {
            // An item is added once for every store product that matches both its id and its
            // price. Items with no match or a different price are dropped from the shop.
            for (int j = 0; j < infos.Count; j++)
            {
                int price;
                if (tmpItemList[i]._02 == infos[j].productId &&
                    SafePrice(infos[j].price, out price) && price == tmpItemList[i]._10)
                {
                    shopItems.Add(tmpItemList[i]);
                }
            }
        }

        priceDict.Clear();
        foreach (var value in infos)
            priceDict[value.productId] = value.price;

        shopItemList = shopItems.ToArray();
        // The callback receives the saved server result, not anything from the store.
        if (get_list_end_del != null) get_list_end_del(tmp_result);
    }

    /// <summary>
    /// Keeps only the characters 0–9 and parses what remains. "¥1,200" becomes 1200 and "$4.99"
    /// becomes 499. A string with no digits, or with more digits than an int holds, returns false.
    /// </summary>
    private bool SafePrice(string value, out int price)
    {
        string target = "0123456789";
        StringBuilder safe = new StringBuilder();
        foreach (var c in value)
        {
            if (target.IndexOf(c) != -1)
                safe.Append(c);
        }

        string safestr = safe.ToString();

        if (int.TryParse(safestr, out price))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 購入したのワウちゃん付与するネットワーク
    /// </summary>
    /// <param name="del">Call back.</param>
  public  void StartShopBuy(string productId,PurchaseFinished del)
    {

        // Starts a store purchase. A tracking event is sent only when the purchase succeeded with
        // purchase data, but del is called with the result and error in every case.
        SingletonMonoBehaviour<PurchaseManager>.Instance.Purchase(productId,(PurchaseManager.Error error, NetworkManager.Result result, PurchaseManager.PurchaseInfo info) =>
        {
            if (error == PurchaseManager.Error.NoError &&
                error == PurchaseManager.Error.NoError &&
                info.data.Count > 0)
            {
                GrowthPush.TrackEvent("課金した");
            }
            if (del != null)
            {
                del(result, error);
            }
        });
    }

    /// <summary>
    /// ショップ購入ネットワーク
    /// </summary>
    public void StartNwCmdShopBuy()
    {
    }

    /// <summary>
    /// 課金したーHPリカバリー
    /// </summary>
    /// <param name="del">Call back.</param>
   public void StartNwCmdShopRecoverstamina(NetworkManager.CompletedDelegate del)
    {
        // Requests stamina recovery. On success it copies the new amounts into user data, and del
        // gets the result whether or not the request failed.
        NwCmdShopRecoverstamina shopRecoverstamina_cmd = new NwCmdShopRecoverstamina();

        SingletonMonoBehaviour<NetworkManager>.Instance.Request(shopRecoverstamina_cmd, result =>
        {
            if (result.Error == NetworkError.NoError)
            {
                // Here _01 is the toll amount and _02 the free amount, in constructor order.
                moneyInfo = new ShopMoneyInfo(shopRecoverstamina_cmd.outParam._01, shopRecoverstamina_cmd.outParam._02);
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyFree = moneyInfo.webMoneyfree;
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyToll = moneyInfo.webMoneyToll;
                // Sent before m_WebMonney is overwritten, because the spent amount is the old
                // total minus the new one: 500 before and 450 after reports 50.
                KpiSendWrapper.SendEvent(new Kpi.StaminaFull(SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney - moneyInfo.getTotal));
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney = moneyInfo.getTotal;
            }

            if (del != null)
            {
                del(result);
            }

        });
    }

    /// <summary>
    /// コンテニューさせるCallBack　課金なのでと月額あり
    /// </summary>
    /// <param name="del">Call back.</param>
    public void StartNwCmdShopContinuebattle(NetworkManager.CompletedDelegate del)
    {
        // Requests a battle continue. On success it updates the amounts and records the game-over
        // id through AddGameoverId.
        NwCmdShopContinuebattle shopContinuebattle_cmd = new NwCmdShopContinuebattle();

        SingletonMonoBehaviour<NetworkManager>.Instance.Request(shopContinuebattle_cmd, result =>
        {
            if (result.Error == NetworkError.NoError)
            {
                // This command's amounts come from _00 and _01, not _01 and _02 as in the other
                // commands.
                moneyInfo = new ShopMoneyInfo(shopContinuebattle_cmd.outParam._00, shopContinuebattle_cmd.outParam._01);
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyFree = moneyInfo.webMoneyfree;
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyToll = moneyInfo.webMoneyToll;
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney = moneyInfo.getTotal;

                NwCmdShopContinuebattle.AddGameoverId();
            }
            if (del != null)
            {
                del(result);
            }
        });
    }
    /// <summary>
    /// 魔物の所持枠を購入する
    /// </summary>
    /// <param name="del">Call back.</param>
    public void StartNwCmdShopBuyunitstorage(NetworkManager.CompletedDelegate del)
    {
        // Buys more unit storage, then updates the storage limit and the money fields in user
        // data.
        NwCmdShopBuyunitstorage buyunitstorage_cmd = new NwCmdShopBuyunitstorage();

        SingletonMonoBehaviour<NetworkManager>.Instance.Request(buyunitstorage_cmd, result =>
        {
            if (result.Error == NetworkError.NoError)
            {
                moneyInfo = new ShopMoneyInfo(buyunitstorage_cmd.outParam._01, buyunitstorage_cmd.outParam._02);

                // Sent before the user data changes, so it gets the old limit, the new limit _03
                // and the old total minus the new total.
                KpiSendWrapper.SendEvent(new Kpi.UnitSlotBuy(
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitCntMax,
                    buyunitstorage_cmd.outParam._03,
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney - moneyInfo.getTotal
                ));

                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitCntMax = buyunitstorage_cmd.outParam._03;
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyFree = moneyInfo.webMoneyfree;
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyToll = moneyInfo.webMoneyToll;
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney = moneyInfo.getTotal;
                // The extra-slot counter drops by one per purchase and never goes below 0.
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitExCntMax = Mathf.Max(0, SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitExCntMax - 1);
            }
            if (del != null)
            {
                del(result);
            }
        });
    }

    void NwCmdShopCompleted(NetworkManager.Result result)
    {
    }

}
