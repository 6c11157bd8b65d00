/*
 * Holds the shop state shared between menus: the gacha chosen for the session, its type, the
 * selected box and fade flags, plus helpers that read user data from CommonDataManager.
 * setGachaData must be called before getSelGachaUseMoney or getSelGachaCount, which read
 * SelGachaData. connectShopList requests the product list over the network and calls its delegate
 * when done, while DirectTransShopPurchase fades out and opens the money purchase menu. The nested
 * classes turn network rows into gacha and purchasable item records.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopManager : SingletonMonoBehaviour<ShopManager> {
	private const int FRIEND_GACHA_ONEPLAY_USE_POINT = 200;

	public int m_TutorialNum = 19;


	/// その日のガチャ情報
	public GachaData SelGachaData{
		private set;
		get;
	}
	/// 選んだガチャのタイプ
	public GachaType SelGachaType{
		private set;
		get;
	}
	/// これがtrueはガチャ別ウィンドウへ遷移
	public bool IsFadeTrans{
		set;
		get;
	}
	/// 今回ガチャを複数回回す場合true
	public bool IsMany{
		set;
		get;
	}
	/// アイテム購入ページで選択しているアイテムID
	public int IsSelBoxID{
		set;
		get;
	}
	/// 今回ガチャがフレンドガチャで何回引けるか
	public int FriendGachaCanCnt{
		get{
			float pt = (float)SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_FriendPoint;
			float cnt = pt / (float)FRIEND_GACHA_ONEPLAY_USE_POINT;
			return ( Mathf.FloorToInt(cnt) );
		}
	}

	private void Awake(){
		IsFadeTrans = false;
	}
	private void Start(){
		FooterCntrol.Instance.CountSetShop( FriendGachaCanCnt );
	}

	// ガチャ一機生成時にセット
	public void setGachaData(GachaData data, GachaType type){
		SelGachaData = data;
		SelGachaType = type;
	}


	/// <summary>
	/// IsSelBoxID 1 selects the first item and any other value selects the second, which exists
	/// only when the gacha has two items.
	/// </summary>
	public int getSelGachaUseMoney(){
		int price = 0;
		price = IsSelBoxID == 1 ? SelGachaData.m_Item[0].m_Price : SelGachaData.m_Item[1].m_Price;
		return price;
	}
	public int getSelGachaCount(){
		int count = 0;
		count = IsSelBoxID == 1 ? SelGachaData.m_Item[0].m_Count : SelGachaData.m_Item[1].m_Count;
		return count;
	}



	/// ガチャ回したら増えるユニットカードが所持数上限を超えるかをチェックして返す
	public bool unitFrameAddChk(int add){
		int now_cnt = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetUsedCardCount() + add;
		int max_cnt = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UnitCntMax;
		return ( now_cnt <= max_cnt );
	}

	/// ゲーム開始時にショップへ直接お金買いに飛ばす演出
	public IEnumerator DirectTransShopPurchase(ActionEndDel del = null){


		bool fade_end = false;
		MainMenu.Instance.FadeOut_Black( 0.3f, ()=>{ fade_end = true; } );
		while( !fade_end ){ yield return null; }
		ShopManager.Instance.IsFadeTrans = true;
		SubMenu_SHOP0_Menu.Instance.OnPushButton3_BuyMoney();

		if( del != null ){
			del();
		}
		yield break;
	}




	/// ショップで売っているアイテムの情報を受け取る
	public void connectShopList(ActionEndDel del = null){
		ShopNetwork nw = new ShopNetwork();
		LoadEffectManager.Instance.startConnect(0f);
		nw.StartNwCmdShopList(
		(NetworkManager.Result result)=>{
			LoadEffectManager.Instance.endConnect();

			if( result.Error == NetworkError.NoError ) {
				if( del != null ){ del(); }
			} else {
				switch( result.Error ) {
				case NetworkError.PurchaseUnavailable:
					if( del != null ){ del(); }
					NwErrorManager.Instance.setCommonErrorWindow( string.Format( Localization.Get( "NwError_PurchaseRequestFailed" ), (int)result.Error ), string.Empty );
					break;
				}
			}
		});
	}

	public delegate void ActionEndDel();

	public enum GachaType{
		RareOne,
		RareMany,
		FriendOne,
		FriendMany,
	}

	/// ガチャ情報格納用
	public class GachaData{
		public int m_MasterId; // マスターID
		public int m_MasterVer; // マスター用バージョン
		public int m_DetailVer; // 詳細情報用バージョン
		public string m_BannerURL; // バナー画像URL
		public string m_Name; // 名前
		public string m_Description_1; // 表記文言
		public string m_Description_2; // 表記文言
		public int m_StyleId; // ガチャのスタイル// 1.単発2.連続
		public int m_Quantity; // 揃える枚数
		public DateTime m_StartDate; // 期間中開始
		public DateTime m_EndDate; // 期間中終了
		public string m_DetailURL; // 詳細画像URL
		public string m_ButtonText_1; // ボタンのテキスト
		public string m_ButtonBgId_1; // ボタンの背景画像の指定
		public string m_ButtonText_2; // ボタンのテキスト
		public string m_ButtonBgId_2; // ボタンの背景画像の指定

		public List<GachaItemData> m_Item; // 価格関連のセール情報

		/// 生成
		public GachaData(NwCmdGachaList.Data00 data){
			m_MasterId = data._00;
			m_MasterVer = data._01;
			m_DetailVer = data._02;
			m_BannerURL = (data._03 != "0") ? data._03 : string.Empty; // 現在0が飛んでくる場合があり、その場合は空にしておく
			m_Name = data._04;
			m_StyleId = data._06;
			m_Quantity = data._15;
			m_StartDate = DateTime.Parse(data._16);
			m_EndDate = DateTime.Parse(data._17);
			m_DetailURL = data._18;
			m_Description_1 = data._19;
			m_ButtonText_1 = data._20;
			m_ButtonBgId_1 = data._21;
			m_Description_2 = data._22;
			m_ButtonText_2 = data._23;
			m_ButtonBgId_2 = data._24;

			m_Item = new List<GachaItemData>();
			GachaItemData item = new GachaItemData(data._07, data._08, data._09, data._10);
			m_Item.Add(item);
			if(m_StyleId == 2){
				GachaItemData item2 = new GachaItemData(data._11, data._12, data._13, data._14);
				m_Item.Add(item2);
			}
		}

		/// 生成
		public GachaData(int masterid, int masterver, int detailver, string name, string desc, int style, GachaItemData item1, GachaItemData item2){
			m_MasterId = masterid;
			m_MasterVer = masterver;
			m_DetailVer = detailver;
			m_Name = name;
			m_Description_1 = desc;
			m_StyleId = style;
			m_Item = new List<GachaItemData>();
			m_Item.Add(item1);
			m_Item.Add(item2);
		}
	}

	///  ガチャアイテム情報
	public class GachaItemData{
		public int m_Id;
		public int m_Price;
		public int m_Count;
		public bool m_IsService;

		public GachaItemData(int id, int price, int count, int service){
			m_Id = id;
			m_Price = price;
			m_Count = count;
			// Any nonzero service value counts as true.
			m_IsService = (service == 0) ? false : true;
		}
	}


	/// ショップ商品アイテム情報格納用
	public class PurchaseItemInfo{
		public int m_GoodsId; // 商品ID
		public int m_Priority; // 優先順
		public string m_Product; // Appleで定義してもらったID
		public string m_ItemName; // 商品名
		public int m_ItemType; // アイテム種別
		public int m_ItemId; // アイテムID
		public int m_ItemCount; // 合計数
		public int m_ItemBaseCnt; // 基本数
		public int m_ItemBonusCnt; // ボーナス数
		public int m_PriceId; // 価格ID
		public int m_Price; // 価格
		public string m_Description; // 追加説明
		public int m_TradeCnt; // 購入可能回数
		public DateTime m_StartDate; /// 購入週開始日
		public DateTime m_EndDate; /// 購入週終了日

		/// <summary>
		/// Empty date strings become DateTime.MinValue, which IsUserTradeStart and IsUserTradeEnd
		/// use to mean that no date was given.
		/// </summary>
		public PurchaseItemInfo(NwCmdShopList.Data00 data){
			m_GoodsId = data._00;
			m_Priority = data._01;
			m_Product = data._02;
			m_ItemName = data._03;
			m_ItemType = data._04;
			m_ItemId = data._05;
			m_ItemCount = data._06;
			m_ItemBaseCnt = data._07;
			m_ItemBonusCnt = data._08;
			m_PriceId = data._09;
			m_Price = data._10;
			m_Description = data._11;
			m_TradeCnt = data._12;
			m_StartDate = convertDateTime(data._13);
			m_EndDate = convertDateTime(data._14);
		}


		public bool IsShowDesc{
			get{
				return !string.IsNullOrEmpty(m_Description);
			}
		}
		public bool IsUserTradeStart{
			get{
				return m_StartDate != DateTime.MinValue;
			}
		}
		public bool IsUserTradeEnd{
			get{
				return m_EndDate != DateTime.MinValue;
			}
		}
		private DateTime convertDateTime(string date){
			if( !string.IsNullOrEmpty(date) ){
				return DateTime.Parse(date);
			}else{
				return DateTime.MinValue;
			}
		}
	}
}
