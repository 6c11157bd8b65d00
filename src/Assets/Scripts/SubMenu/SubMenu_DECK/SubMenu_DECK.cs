/*
 * Abstract base for deck screens that show one scroll page per owned deck (M_OWNED_5DECK_MAX
 * pages). Each page holds a UnitDeck with five card icons plus a friend slot, and a DeckTotalData
 * summary, with DeckMarker tracking the page. InitButtons builds the pages once, and
 * IE_ButtonDataChangeDeck fills them from CommonDataManager. The UICenterOnChild onFinished
 * callback is pointed at DeckMoveEnd while OnDeckCenter centres the selected deck, and at
 * MarkerChange otherwise. PostProcess sends a deck-set request only if the selected deck differs
 * from the one recorded in PreProcess.
 */
using UnityEngine;
using System.Collections;

public abstract class SubMenu_DECK : SubMenuBase {
	public UnitDeck[] m_UnitDeck;
	public DeckTotalData[] m_DeckTotalData;
	public DeckMarker m_DeckMarker;
	/// <summary>
	/// Cleared by OnDeckCenter and set by DeckMoveEnd. PreProcess_Wait polls it each frame before
	/// calling endEvent.
	/// </summary>
	bool m_MoveEnd;
	/// <summary>
	/// The selected deck as it was at PreProcess; PostProcess compares against it.
	/// </summary>
	int M_SelectDeckRev;

	static NetworkManager.CompletedDelegate api;

	/// <summary>
	/// Subclasses decide what happens when a card icon on a deck page is clicked.
	/// </summary>
	protected abstract void V_SetChangeBeforChara( UnitDeck deck, ListIcon2 icon );

	protected SubMenu_DECK()
	{
	}

	protected override void Awake() {
		base.Awake();

		if( m_stageButtonPrefab != null ){	m_stageButtonPrefab.SetActive( false ); }
    }

	protected override void Start(){
		// Both arrays are sized before base.Start; InitButtons takes the page count from
		// m_UnitDeck.Length.
		m_UnitDeck			= new UnitDeck[CommonDataManager.M_OWNED_5DECK_MAX];
		m_DeckTotalData	= new DeckTotalData[CommonDataManager.M_OWNED_5DECK_MAX];

		base.Start();
	}

	protected override void OnEnable(){
	}

	public override void PreProcess() {
		base.PreProcess();
		M_SelectDeckRev = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
	}
	
	/// <summary>
	/// Starts centring on the selected deck, waits one frame, activates the menu, refills every
	/// page, then yields until DeckMoveEnd sets m_MoveEnd before calling endEvent.
	/// </summary>
	public override IEnumerator PreProcess_Wait( System.Action endEvent ) {
		OnDeckCenter( SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck );
		yield return 0;
		gameObject.SetActive( true );
		yield return StartCoroutine( IE_ButtonDataChangeDeck() );
		while( m_MoveEnd == false ){ yield return 0; }
		if( endEvent != null ){ endEvent(); }
	}

	public override void PostProcess() {
		base.PostProcess();
		// The request goes out only when the selected deck changed. The connecting effect starts
		// first and ends in the callback whatever the result.
		if( M_SelectDeckRev != SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck ){
			UnitNetWork net = new UnitNetWork();

			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0 );
			net.StartNwCmd_UnitSetdeck(
				SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck,
				(result) => {
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
				}
			);
		}
	}

	public override void InitButtons( int stageNo ){
		LHDebug.Log( "InitButtons : " + gameObject );
		// Pages are created only when m_btns is empty; later calls just refresh data, reset
		// scrolling and recentre.
		if( m_btns.Count == 0 ){
			DereatBtns();

			for( int i = 0; i < m_UnitDeck.Length; i++) {
				GameObject j = NGUITools.AddChild( m_buttonGrid, m_stageButtonPrefab );
				m_btns.Add( j );
				j.gameObject.name = i.ToString();
				j.transform.SetPosX(i);
				UnitDeck deck = j.GetComponentInChildren<UnitDeck>( true );
				// deck is declared inside the loop, so each page's five click handlers capture
				// that page's own UnitDeck.
				for( int k = 0; k < 5; k++ ){ deck.m_Icons[k].AddClickSingleEvent( (ListIcon2 icon) => OnClickChangeBeforIcon( deck, icon ) ); }
			}
			
			m_buttonGrid.GetComponent<UIGrid>().Reposition();
		}

		ButtonDataChange();
		ScrollBarReset();
		OnDeckCenter( SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck );
		// The template prefab is hidden so it doesn't show as an extra page.
		m_stageButtonPrefab.SetActive( false );
	}

    protected override void ScrollBarReset(){
        base.ScrollBarReset();

		// Resetting rebinds onFinished to MarkerChange, so finishing a manual scroll updates the
		// page marker.
		UICenterOnChild CenterOnChild = m_buttonGrid.GetComponent<UICenterOnChild>();
		if( CenterOnChild != null ){
			LHDebug.Log("UICenterOnChild");
			// ここはイベントのコールバック
			CenterOnChild.onFinished = MarkerChange;
		}
    }
//-------------------------------------------------------------
	public void MarkerChange(){
		// Reads the deck number from the UnitDeck under the centred page and moves the marker to
		// it; nothing changes if that page has no UnitDeck.
		UICenterOnChild CenterOnChild = m_buttonGrid.GetComponent<UICenterOnChild>();
		var unitDeck = CenterOnChild.centeredObject.GetComponentInChildren<UnitDeck>();
		if( unitDeck != null ){
			m_DeckMarker.PageChange( unitDeck.M_DeckNo ); 
		}
	}
	
//-------------------------------------------------------------
	public virtual void OnDeckCenter( int SelectDeck ){
		// SelectDeck indexes m_DeckTotalData, so it must be within 0 to M_OWNED_5DECK_MAX - 1.
		// Centring happens only when an enabled UICenterOnChild is found.
		m_MoveEnd = false;
		DeckTotalData clickDeck = m_DeckTotalData[SelectDeck];

		UICenterOnChild CenterOnChild = GetComponentInChildren<UICenterOnChild>();
		if (CenterOnChild != null && CenterOnChild.enabled)
		{
			CenterOnChild.onFinished = DeckMoveEnd;
			CenterOnChild.CenterOn(clickDeck.gameObject.transform);
		}
	}
	
	/// <summary>
	/// Signals the end of the programmatic centring and returns onFinished to MarkerChange for
	/// later manual scrolls.
	/// </summary>
	public void DeckMoveEnd(){
		UICenterOnChild CenterOnChild = GetComponentInChildren<UICenterOnChild>();
		m_MoveEnd = true;
		CenterOnChild.onFinished = MarkerChange;		
	}

	
	public void ScroolCenter(){
		// Centres the page at the marker's current page index; ScroolNext and ScroolRev move the
		// marker first.
		m_buttonGrid.GetComponent<UICenterOnChild>().CenterOn( m_btns[m_DeckMarker.m_NowPage].transform );
	}

	public virtual void ScroolNext(){
		m_DeckMarker.PageChangeNext();
		ScroolCenter();
	}
	
	public virtual void ScroolRev(){
		m_DeckMarker.PageChangeRev();
		ScroolCenter();
	}
	
	public virtual void UnderSwithToggre(){ }

	public void ButtonDataChange(){
		gameObject.SetActive(true);
		StartCoroutine(IE_ButtonDataChangeDeck());
	}

	/// <summary>
	/// The base GetCardData_FRIEND ignores its argument and asks CommonDataManager for the friend
	/// card.
	/// </summary>
	protected virtual CommonDataManager.cls_OneCardData GetCardData_FRIEND( CommonDataManager.cls_OneCardData frendCard ){ return SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_FRIEND(); }
	protected virtual CommonDataManager.cls_OneCardData GetCardData_Use( string use_no ){ return SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use( use_no ); }

	public void OnClickChangeBeforIcon( UnitDeck deck, ListIcon2 icon ){ V_SetChangeBeforChara( deck, icon ); }
	
//-------------------------------------------------------------
    protected virtual IEnumerator IE_ButtonDataChangeDeck(){		
        // For every deck, this activates its page, caches its UnitDeck and DeckTotalData, sets the
        // deck number and fills the five slots. It then adds the friend and computes the totals.
        // All the work is done before the single yield at the end.
        int deck_cnt = 0;
		while( deck_cnt < CommonDataManager.M_OWNED_5DECK_MAX ){
            m_btns[deck_cnt].SetActive( true );
			m_UnitDeck[deck_cnt] = m_btns[deck_cnt].GetComponentInChildren<UnitDeck>();
			m_UnitDeck[deck_cnt].M_DeckNo = deck_cnt;
            m_DeckTotalData[deck_cnt] = m_btns[deck_cnt].GetComponentInChildren<DeckTotalData>();
// デッキデータのチェック
            int card_cnt = 0;
			for( card_cnt = 0; card_cnt < 5; card_cnt++){
                string use_no = SingletonMonoBehaviour <CommonDataManager>.Instance.GetUseNo_5cards( deck_cnt, card_cnt );
                // A use number of "0" marks an empty slot, shown with no card data.
                if( use_no == "0" ){
                    m_UnitDeck[deck_cnt].SetCharaIcon( card_cnt , null, "0" );
                    continue;
                }
                
                CommonDataManager.cls_OneCardData OneCard = SingletonMonoBehaviour <CommonDataManager>.Instance.GetCardData_Use( use_no );
                m_UnitDeck[deck_cnt].SetCharaIcon( card_cnt , OneCard, use_no );
			}

			// After the loop card_cnt is 5, so the friend goes into the sixth icon slot, index 5.
			V_FriendDataChange( deck_cnt, card_cnt );

			m_UnitDeck[deck_cnt].SetTotalPower();
			m_DeckTotalData[deck_cnt].V_SetData( m_UnitDeck[deck_cnt] );
			deck_cnt++;
		}
		yield return 0;
	}

	/// <summary>
	/// Builds a card from the friend's master ID and level with the other fields fixed, and shows
	/// it under use number "-1".
	/// </summary>
	protected virtual void V_FriendDataChange( int deck_cnt, int  card_cnt ){
		CommonDataManager.cls_FriendData friend = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData;
		CommonDataManager.cls_OneCardData oneCard = new CommonDataManager.cls_OneCardData( friend.FriendUnitMasterID(), friend.FriendUnitLV(), 0, 0, 0, 0, 1, 0 );
		m_UnitDeck[deck_cnt].SetCharaIcon( card_cnt , oneCard, "-1" );
	}

}
