/*
 * Static sample data for the purchase flow: a request table pairing numbers with product IDs, two
 * product-info tables for the same seven products, and an item table with one entry per product.
 * The tables line up by index, so entry i in each describes the same product. The two product-info
 * tables differ only in the second entry's price, "600" before and "500" after.
 */
using UnityEngine;

public class PurchaseDebug : MonoBehaviour {
	/// <summary>
	/// Numbers 4 to 10 each pair with one product ID. The same pairs appear, in the same order, in
	/// both product-info tables below.
	/// </summary>
	public static PurchaseManager.RequestInfo[] debugRequestInfos = new PurchaseManager.RequestInfo [] {
		new PurchaseManager.RequestInfo(  4, "jp.co.belvotia.solitaire.crystal01" ),
		new PurchaseManager.RequestInfo(  5, "jp.co.belvotia.solitaire.crystal02" ),
		new PurchaseManager.RequestInfo(  6, "jp.co.belvotia.solitaire.crystal03" ),
		new PurchaseManager.RequestInfo(  7, "jp.co.belvotia.solitaire.crystal04" ),
		new PurchaseManager.RequestInfo(  8, "jp.co.belvotia.solitaire.crystal05" ),
		new PurchaseManager.RequestInfo(  9, "jp.co.belvotia.solitaire.crystal06" ),
		new PurchaseManager.RequestInfo( 10, "jp.co.belvotia.solitaire.crystal07" ),
	};
	/// <summary>
	/// Arguments follow the order used when the listener builds ProductInfo from a store SKU:
	/// number, product ID, title, description, price. Prices are strings, and the listener compares
	/// them by exact string equality.
	/// </summary>
	public static PurchaseManager.ProductInfo[] debugBeforeProductInfos = new PurchaseManager.ProductInfo[] {
		new PurchaseManager.ProductInfo(  4, "jp.co.belvotia.solitaire.crystal01", "風結晶1個", "", "120" ),
		new PurchaseManager.ProductInfo(  5, "jp.co.belvotia.solitaire.crystal02", "風結晶6個", "", "600" ),
		new PurchaseManager.ProductInfo(  6, "jp.co.belvotia.solitaire.crystal03", "風結晶15個", "", "1400" ),
		new PurchaseManager.ProductInfo(  7, "jp.co.belvotia.solitaire.crystal04", "風結晶40個", "", "3600" ),
		new PurchaseManager.ProductInfo(  8, "jp.co.belvotia.solitaire.crystal05", "風結晶70個", "", "6000" ),
		new PurchaseManager.ProductInfo(  9, "jp.co.belvotia.solitaire.crystal06", "風結晶136個", "さらに★3クリムゾンレコード2体が付いてくる!!", "10800" ),
		new PurchaseManager.ProductInfo( 10, "jp.co.belvotia.solitaire.crystal07", "風結晶6個", "リリース記念!!　1回限りの超お得パック!!", "120" ),
	};
	/// <summary>
	/// Identical to the table above except the second entry, whose price changes from "600" to
	/// "500".
	/// </summary>
	public static PurchaseManager.ProductInfo[] debugAfterProductInfos = new PurchaseManager.ProductInfo[] {
		new PurchaseManager.ProductInfo(  4, "jp.co.belvotia.solitaire.crystal01", "風結晶1個", "", "120" ),
		new PurchaseManager.ProductInfo(  5, "jp.co.belvotia.solitaire.crystal02", "風結晶6個", "", "500" ),
		new PurchaseManager.ProductInfo(  6, "jp.co.belvotia.solitaire.crystal03", "風結晶15個", "", "1400" ),
		new PurchaseManager.ProductInfo(  7, "jp.co.belvotia.solitaire.crystal04", "風結晶40個", "", "3600" ),
		new PurchaseManager.ProductInfo(  8, "jp.co.belvotia.solitaire.crystal05", "風結晶70個", "", "6000" ),
		new PurchaseManager.ProductInfo(  9, "jp.co.belvotia.solitaire.crystal06", "風結晶136個", "さらに★3クリムゾンレコード2体が付いてくる!!", "10800" ),
		new PurchaseManager.ProductInfo( 10, "jp.co.belvotia.solitaire.crystal07", "風結晶6個", "リリース記念!!　1回限りの超お得パック!!", "120" ),
	};
	
	public class Item
	{
		public int type = 0;
		public int id = 0;
		public int num = 0;
		
		public Item( int type, int id, int num )
		{
			this.type = type;
			this.id = id;
			this.num = num;
		}
	}
	
	/// <summary>
	/// One entry per product, in table order. num matches the count in each product title (1, 6,
	/// 15, 40, 70, 136, 6). Every entry has type 1 and id -1.
	/// </summary>
	public static Item[] debugItemInfos = new Item[] {
		new Item( 1, -1, 1 ),
		new Item( 1, -1, 6 ),
		new Item( 1, -1, 15 ),
		new Item( 1, -1, 40 ),
		new Item( 1, -1, 70 ),
		new Item( 1, -1, 136 ),
		new Item( 1, -1, 6 ),
	};	
}
