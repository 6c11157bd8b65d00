/*
 * Singleton that controls the main menu footer: five buttons, each with a count badge, selection
 * animations and sub-menu switching. Badge slots are 0 ADV, 1 Deck, 2 Shop, 3 Friend and 4 Option,
 * and badge writes do nothing while an InGameNetWorkManager exists outside offline mode. A
 * coroutine started in Awake sets the deck badge every frame. Shop, Friend and Option first run a
 * network request behind a loading effect. In a multiplayer session, any menu switch clears the
 * session, fades out and reloads the MainMenu scene with the chosen mode; otherwise MainMenu swaps
 * the sub-menu in place.
 */
using UnityEngine;
using System.Collections;

public class FooterCntrol : SingletonMonoBehaviour<FooterCntrol>
{
	#region Member
	private const int		MARK_CNT_MAX	= 99;

	[SerializeField]
	private UILabel[]		m_MarkNum = null;
	[SerializeField]
	private GameObject[]	m_Mark = null;

	[SerializeField]
	private FooterButton[]		m_btn = null;
	[SerializeField]
	private FooterButton		m_StartBtn = null;
	/// <summary>
	/// Assigning a button also plays its start animation at once.
	/// </summary>
	public FooterButton M_StartBtn	{
		get{ return m_StartBtn; }
		set{ 
			m_StartBtn = value; 
			m_StartBtn.PlayStartAnim(); 
		}
	}

	[SerializeField]
	private FooterButton	m_BtnADV;
	[SerializeField]
	private FooterButton	m_BtnDeck;
	[SerializeField]
	private FooterButton	m_BtnShop;
	[SerializeField]
	private FooterButton	m_BtnFriend;
	[SerializeField]
	private FooterButton	m_BtnOption;

	[SerializeField]
	private GameObject		m_SubMenu_ADV = null;
	[SerializeField]
	private GameObject		m_SubMenu_Deck = null;
	[SerializeField]
	private GameObject		m_SubMenu_Shop = null;
	[SerializeField]
	private GameObject		m_SubMenu_Friend = null;
	[SerializeField]
	private GameObject		m_SubMenu_Option = null;
	#endregion

	/// デッキインスタンス
	public SubMenu_DECK0_Menu DeckInstance
	{
		get{ return m_SubMenu_Deck.GetComponent<SubMenu_DECK0_Menu>(); }
	}

	private void Awake ()
	{
		// Replaces the serialized array with every active FooterButton on this object and its
		// children.
		m_btn	= GetComponentsInChildren<FooterButton>();

		StartCoroutine( DeckInfoUpdate() );
	}

	private void Start ()
	{
		
	}

	private void CountSet( int Num, int cnt)
	{
		// Badges change only in offline mode or when no InGameNetWorkManager exists.
		if ((SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null) && !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode()) 
		{
			return;
		}
		
		// Values over 99 show as 99; zero or less hides the mark, while the label still holds the
		// number.
		if( cnt > MARK_CNT_MAX )
			cnt = MARK_CNT_MAX;
		m_MarkNum[Num].text = cnt.ToString();
		m_Mark[Num].SetActive( cnt > 0 );
	}

	private void CountSet( int Num, string _text = "" )
	{
		if ((SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null) && !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode()) 
		{
			return;
		}
		
		m_MarkNum[Num].text = _text;
		// Empty text hides the mark; any other text, such as "!", shows it.
		m_Mark[Num].SetActive( _text != string.Empty );
	}

	public void CountSetADV( int cnt )
	{
		CountSet( 0, cnt);
	}
	public void CountSetDeck( int cnt )
	{
		CountSet( 1, cnt);
	}
	public void CountSetDeckAttention()
	{
		CountSet( 1, "!");
	}

	public void CountSetDeckOff()
	{
		CountSet( 1, string.Empty );
	}

	public void CountSetShop( int cnt )
	{
		CountSet( 2, cnt);
	}
	public void CountSetFriend( int cnt )
	{
		CountSet( 3, cnt);
	}
	public void CountSetOption( int cnt )
	{
		CountSet( 4, cnt);
	}

	public IEnumerator DeckInfoUpdate()
	{
		while( true )
		{
			// Runs every frame for the component's lifetime, so slot 1 shows "!" or nothing by
			// this flag, and a count from CountSetDeck is replaced on the next frame unless badge
			// writes are blocked.
			if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsMomongaAttention )
			{
				CountSetDeckAttention();
			}
			else
			{
				CountSetDeckOff();
			}

			yield return null;
		}
	}

	//押されるとアニメーションさせる
	public void OnClickBtn_Anim( FooterButton btn )
	{
		// Compares by reference: the pressed button starts its animation, and every other button
		// in m_btn ends its own.
		foreach( FooterButton button in m_btn )
		{
			if( button == btn )
				button.PlayStartAnim();
			else
				button.PlayEndAnim();
		}
	}

	public void Btn_Anim_ADV()		{	OnClickBtn_Anim( m_BtnADV );		}
	public void Btn_Anim_Deck()		{	OnClickBtn_Anim( m_BtnDeck );		}
	public void Btn_Anim_Shop()		{	OnClickBtn_Anim( m_BtnShop );		}
	public void Btn_Anim_Friend()	{	OnClickBtn_Anim( m_BtnFriend );	}
	public void Btn_Anim_Option()	{	OnClickBtn_Anim( m_BtnOption );	}

	//SubMenu起動
	public void OnClickADV()
	{
		// A multiplayer session leaves through a scene reload instead of a sub-menu swap.
		if( IsMulti() )
		{
			MultiDisconnect();

			StartCoroutine( GotoFadeWait( MainMenu.MenuMode.Quest ) );
		}
		else
		{
			SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_SubMenu_ADV );
		}
	}

	public void OnClickDeck()
	{
		if( IsMulti() )
		{
			MultiDisconnect();

			StartCoroutine( GotoFadeWait( MainMenu.MenuMode.Deck ) );
		}
		else
		{
			SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_SubMenu_Deck );
		}
	}

	public void OnClickShop()
	{
		connectShopTop();
	}

	public void OnClickFriend()
	{
		connectFriendTop();
	}

	public void OnClickOption()
	{
		connectOptionTop();
	}


	//menu登録
	public void SetClickADV( GameObject obj )	{	m_SubMenu_ADV		= obj;}
	public void SetClickDeck( GameObject obj )	{	m_SubMenu_Deck		= obj;}
	public void SetClickShop( GameObject obj )	{	m_SubMenu_Shop		= obj;}
	public void SetClickFriend( GameObject obj ){	m_SubMenu_Friend	= obj;}
	public void SetClickOption( GameObject obj ){	m_SubMenu_Option	= obj;}

	private bool IsMulti()
	{
		return InGameNetWorkManager.IsMulti();
	}

	private void MultiDisconnect()
	{
		// Checked again so the clear runs only during a session.
		if( IsMulti() )
		{
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.MultiClear();
		}
	}

	private IEnumerator GotoFadeWait( MainMenu.MenuMode mode )
	{
		bool	fade_end = false;
		
		// フェードアウト
		SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut( 0.3f, 
			() => { fade_end = true;	});
		
		// Polls each frame until the fade callback sets the flag, so the scene loads only after
		// the 0.3 second fade.
		while( !fade_end ) {
			yield return null;
		}

		// Set before loading so the reloaded MainMenu can open the chosen menu.
		MainMenu.NextMenu = mode;
		Application.LoadLevel("MainMenu");
	}

	//	ボタンの有効・無効
	public void ButtonColliderEnable( bool enable )
	{
		LHDebug.LogWarning( "######## ButtonColliderEnable " + enable );
		// Only the five named buttons are toggled, not the m_btn array.
		m_BtnADV.ColliderEnable( enable );
		m_BtnDeck.ColliderEnable( enable );
		m_BtnShop.ColliderEnable( enable );
		m_BtnFriend.ColliderEnable( enable );
		m_BtnOption.ColliderEnable( enable );
	}

	//フレンド一覧通信
	private void connectFriendTop()
	{
		FriendNetwork	Friend = new FriendNetwork();
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0.0f );

		Friend.StartNwCmdFriendFollowNum( ( NetworkManager.Result GachaResultIcon ) => {
			// The loading effect ends on every result; after an error nothing else happens, and
			// the footer stays on the current menu.
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect( null );

			if( GachaResultIcon.Error == NetworkError.NoError )
			{
				if( IsMulti() )
				{
					MultiDisconnect();

					StartCoroutine( GotoFadeWait( MainMenu.MenuMode.Friend ) );
				}
				else
				{
					SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_SubMenu_Friend );
				}
				
			}else{
				//エラー時の処理
			}	
		});
	}

	//ガチャ一覧通信
	private void connectShopTop()
	{
		GachaNetwork	Gacha = new GachaNetwork();
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0.0f );

		// After the gacha top request, this follows the same flow as connectFriendTop.
		Gacha.StartNwCmdGachaTop( ( NetworkManager.Result result ) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect( null );

			if( result.Error == NetworkError.NoError )
			{
				if( IsMulti() )
				{
					MultiDisconnect();

					StartCoroutine( GotoFadeWait( MainMenu.MenuMode.Shop ) );
				}
				else
				{
					SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_SubMenu_Shop );
				}
			}else{
				//エラー時の処理
			}
		});
	}

	private void connectOptionTop()
	{
		FriendNetwork	Friend = new FriendNetwork();
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect( 0.0f );
		
		// 申請数取得.
		Friend.StartNwCmdFriendFollowNum( ( NetworkManager.Result GachaResultIcon ) => {
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect( null );
			
			if( GachaResultIcon.Error == NetworkError.NoError )
			{
				if( IsMulti() )
				{
					MultiDisconnect();
					
					StartCoroutine( GotoFadeWait( MainMenu.MenuMode.Option ) );
				}
				else
				{
					SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_SubMenu_Option );
				}
			}else{
				//エラー時の処理
			}		
		});
	}
}
