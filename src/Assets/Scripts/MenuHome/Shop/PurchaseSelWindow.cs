/*
 * Shows the list of purchasable shop products and runs a purchase when one is pressed. setData
 * converts ShopNetwork's item list into PurchaseItemInfo entries, then either builds one list item
 * per product that can still be bought or shows the empty notice. Each item calls back into
 * cbPushPurcaseItem, which starts the store purchase and opens a result popup. The end delegate
 * stored by setData or setDataEndEvent runs when the window closes through pushCloseBtn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchaseWindow : MonoBehaviour {
	[SerializeField] private GameObject m_ResultWinPrefs;
	private ShopResultPopupWindow m_ResultWin;

	[SerializeField] private Vector2 m_ColNormalHeightInfo;
	[SerializeField] private Vector2 m_ColSaleHeightInfo;
	[SerializeField] private GameObject m_TopAncher;
	[SerializeField] private GameObject m_EndAncher;
	[SerializeField] private GameObject m_NonItemInfo;

	private List<ShopManager.PurchaseItemInfo> m_datas;

	private List<PurchaseListItem> m_btns;
	[SerializeField] private GameObject m_ListItemPrefs;

	[SerializeField] private UIScrollView m_ScrollView;
	[SerializeField] private UIScrollBar m_ScrollBar;
	[SerializeField] private UIGrid m_Grid;
	
	private PurchaseEndDel m_end_del = null;

	/// <summary>
	/// The scroll view panel sits one depth above this panel and the scroll bar two above, so both
	/// draw over the window background.
	/// </summary>
	public int Depth{
		get{
			return this.GetComponent<UIPanel>().depth;
		}set{
			this.GetComponent<UIPanel>().depth = value;
			m_ScrollView.GetComponent<UIPanel>().depth = value + 1;
			m_ScrollBar.GetComponent<UIPanel>().depth = value + 2;
		}
	}
	private void Awake(){
	}

	private void Start(){
	}
	/// <summary>
	/// m_btns is created here, before createList or setNonSell, so call this before anything that
	/// calls deleteBtns.
	/// </summary>
	public void setData(PurchaseEndDel del = null){
		m_end_del = del;

		ShopNetwork nw = new ShopNetwork();
		m_datas = new List<ShopManager.PurchaseItemInfo>();
		
		// 購入可能な商品リストに変換
		for(int key = 0; key < nw.GetItemList.Length; key++){
			m_datas.Add(new ShopManager.PurchaseItemInfo(nw.GetItemList[key]));
		}

		m_btns = new List<PurchaseListItem>();

		// 商品要素を生成
		if( m_datas.Count > 0 ){
			createList();
		}else{
			setNonSell();
		}
	}

	public void setDataEndEvent(PurchaseEndDel del = null){
		m_end_del = del;
	}
	// 売ってない時
	private void setNonSell(){
		m_NonItemInfo.SetActive(true);
		m_TopAncher.transform.localPosition = Vector3.zero;
		m_EndAncher.transform.localPosition = Vector3.zero;
	}
	/// <summary>
	/// Products whose m_TradeCnt is zero or negative are skipped, except -1, which is shown and
	/// never decremented. Each item is stacked below the previous one by its collider height. For
	/// example, heights 120 and 150 put items at y 0, -120 and the next at -270. ins_cnt counts
	/// only created items, so it indexes m_btns, while key still indexes m_datas.
	/// </summary>
	protected void createList(){
		deleteBtns();

		m_NonItemInfo.SetActive(false);

		calcAncherPoint();
		float start_pos_y = 0;

		PurchaseListItem item;

		int ins_cnt = 0;
		for(int key = 0; key < m_datas.Count; key++){
			if( m_datas[key].m_TradeCnt <= 0 && m_datas[key].m_TradeCnt != -1 ){ continue; }
			m_btns.Add( NGUITools.AddChild(m_Grid.gameObject, m_ListItemPrefs).GetComponent<PurchaseListItem>() );
			item = m_btns[ ins_cnt ];
			item.setData(key, m_datas[key]);
			item.transform.localPosition = new Vector3(0, -start_pos_y, 0);
			item.setPushBuyDel(cbPushPurcaseItem);
			start_pos_y += item.Colider.size.y;
			ins_cnt++;
		}

		StartCoroutine( WaitUpdateScroll() );
	}

	/// <summary>
	/// Waits one frame before resetting, so the reset and scrollbar update run after the items
	/// added this frame have had a frame update.
	/// </summary>
	private IEnumerator WaitUpdateScroll(){
		yield return null;
		m_ScrollView.ResetPosition();
		m_ScrollView.UpdateScrollbars();
	}

	/// <summary>
	/// Sums the fixed row heights, sale height when a description is present, else normal height,
	/// over the same rows createList keeps. The end anchor is placed that far below the top anchor.
	/// </summary>
	private void calcAncherPoint(){
		float total_height = 0f;
		for(int key = 1; key < m_datas.Count; key++){
			if( m_datas[key].m_TradeCnt <= 0 && m_datas[key].m_TradeCnt != -1 ){ continue; }
			total_height += m_datas[key].IsShowDesc ? m_ColSaleHeightInfo.x : m_ColNormalHeightInfo.x;
		}

		m_TopAncher.transform.localPosition = new Vector3(0f, 0f, 0);
		m_EndAncher.transform.localPosition = new Vector3(0f, -total_height, 0);
	}

	private void deleteBtns(){
		foreach(PurchaseListItem t_btn in m_btns){
			NGUITools.Destroy(t_btn.gameObject);
		}
		m_btns.Clear();
	}


	/// <summary>
	/// The popup is added as a child at Depth + 10, so it draws over this window's panels. Its
	/// button runs del, if given, and the popup then destroys itself.
	/// </summary>
	private void createResultPopup(ShopManager.PurchaseItemInfo data, ShopResultPopupWindow.PushActBtnDel del = null){
		GameObject ins = NGUITools.AddChild(this.gameObject, m_ResultWinPrefs);
		m_ResultWin = ins.GetComponent<ShopResultPopupWindow>();
		m_ResultWin.showWindow(
			Localization.Get("Purchase_Result_Success_Title"),
			string.Format(Localization.Get("Purchase_Result_Success_Text"), data.m_ItemCount),
			string.Empty
		);
		m_ResultWin.Depth = Depth + 10;
		m_ResultWin.setActBtnDel(
			()=>{
				if( del != null ){ del(); }
			}
		);
	}

	private void createErrorResultWindow(string title, string text, ShopResultPopupWindow.PushActBtnDel del = null){
		GameObject ins = NGUITools.AddChild(this.gameObject, m_ResultWinPrefs);
		m_ResultWin = ins.GetComponent<ShopResultPopupWindow>();
		m_ResultWin.showWindow(
			title,
			text,
			string.Empty
		);
		m_ResultWin.Depth = Depth + 10;
		m_ResultWin.setActBtnDel(
			()=>{
				if( del != null ){ del(); }
			}
		);
	}
	public void windowDestroy(){
		NGUITools.Destroy(this.gameObject);
	}

	// 特定商取引法に基づく表記
	public void pushSpecifulBtn(){
		string lang = string.Empty;
		lang = Localization.Get("WebView_Specified_Android_URL");

		WebViewManager.Instance.openURL( NetworkManager.Instance.Config.WebviewURL + lang, "特定商取引法に基づく表記" );
	}
	// 資金決済法に基づく表記
	public void pushDescriptionBtn(){
		WebViewManager.Instance.openURL( NetworkManager.Instance.Config.WebviewURL + Localization.Get("WebView_Settlement_URL"), "資金決済法に基づく表記" );
	}
	// windowを閉じる
	public void pushCloseBtn(){
		if( m_end_del != null ){ m_end_del(); }
		this.windowDestroy();
	}

	/// 商品購入ボタン
	private void cbPushPurcaseItem(int index){
		ShopNetwork nw = new ShopNetwork();
		LoadEffectManager.Instance.startConnect(0f);
		nw.StartShopBuy(m_datas[index].m_Product,
			(NetworkManager.Result result, PurchaseManager.Error error)=>{
				LoadEffectManager.Instance.endConnect();

				// IsTitleBack is cleared while the result is handled and set back to true in both
				// outcomes.
				NwErrorManager.Instance.IsTitleBack = false;

				if( result.Error == NetworkError.NoError && error == PurchaseManager.Error.NoError ) {
					NwErrorManager.Instance.IsTitleBack = true;
					// A finite count drops by one and never below zero, for example 1 becomes 0;
					// the list is not rebuilt here. Closing the success popup closes this whole
					// window.
					if( m_datas[index].m_TradeCnt != -1 ){
						m_datas[index].m_TradeCnt = Mathf.Max(m_datas[index].m_TradeCnt - 1, 0);
					}
					createResultPopup(
						m_datas[index],
						()=>{
							this.pushCloseBtn();
						}
					);
				} else {
					NwErrorManager.Instance.IsTitleBack = true;
					// Only an invalid price gets an error window here; other purchase errors show
					// nothing from this method.
					switch(error) {
					case PurchaseManager.Error.PurchaseInvalidPrice:
						createErrorResultWindow(Localization.Get("NwError_Title"), Localization.Get( "Purchase_Result_PurchaseInvalidPrice" ), null);
						break;
					}
				}
			}
		);
	}

	public delegate void PurchaseEndDel();
}
