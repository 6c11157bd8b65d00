/*
 * Shows one login-bonus cell: up to two item icons, a day label, and stamps for acquired and
 * claimable states. setData places a day in the daily calendar, setTotalIcon places a cumulative
 * reward, and setDetailIcon and setFriendIcon set fixed displays. All four set IsIconMode, which
 * later decides whether stampAnimPlay or NonStopAnimPlay do anything. setIconTexture lays out the
 * icons, and changeIconSpr picks each icon's atlas and sprite. Items take their sprite from a
 * fixed table by type, and characters take theirs from the character master.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CybeVex;

public class LoginBonusIcon : MonoBehaviour {
	public enum IconMode
	{
		Acquired,
		Get,
		Uncquired,
		Detail,
		Friend,
	};

	public enum IconType
	{
		Chara,
		Money,
		MoneyFree,
		Coin,
		Gold,
		StaminaRec,
		Stamina,
		Continue
	};

	public delegate void StampAnimEndDel();
	
	// Icon情報
	[SerializeField] private GameObject m_GetStamp;
	[SerializeField] private GameObject m_AcquiredStamp;
	[SerializeField] private GameObject m_ItemIcon;
	[SerializeField] private UILabel m_DaysLabel;

	[SerializeField] private AnimationClip m_StampAnim;
	[SerializeField] private AnimationClip m_StampAnim2;

	
	[SerializeField] private List<UISprite> m_ItemIcons;

	[SerializeField] private Vector2 m_SingleSize;
	[SerializeField] private Vector2 m_DoubleSize;
	[SerializeField] private float m_DoubleSpace;

	[SerializeField] private List<UIAtlas> m_IconAtlas;
	[SerializeField] private UISprite m_BG;

	// Anime
	[SerializeField] private Animation m_GetAnim;
	[SerializeField] private SoundData m_GetSound;

	// アイコンがアイテム情報を持っているか
	private LoginBonusWindow.ItemTableData m_data = null;
	/// <summary>
	/// Indexed directly by item type id, e.g. Coin (3) reads the fourth entry; empty entries give
	/// an empty sprite name.
	/// </summary>
	private string[] m_IconTexName = new string[] { string.Empty,
													"Icon_CrystalWind",
													"Icon_CrystalWind",
													"Icon_GachaPoint",
													"Icon_Coin",
													string.Empty,
													string.Empty,
													"Icon_Stamina",
													string.Empty,
													string.Empty };

	/// <summary>
	/// Updated only on the daily path, through switchIconMode.
	/// </summary>
	public bool IsAcquired { get; private set; }
	public IconMode IsIconMode { get; private set; }


	void Awake(){}

	void Start(){}


	public void setData( int idx, LoginBonusWindow.ItemTableData data, int elapsed_days ) {
		// idx is zero-based; i is the one-based day number, shown as e.g. "3日目".
		int i = idx + 1;

		m_data = data;
		if( m_data != null )
		{
			switchIconMode( i, elapsed_days );
			m_GetStamp.SetActive( false );
			m_AcquiredStamp.SetActive( IsIconMode == IconMode.Acquired );
			// Requires at least one item; a second item, if present, switches to the two-icon
			// layout.
			setIconTexture( true, m_data.m_Item[0], (m_data.m_Item.Count > 1) ? m_data.m_Item[1] : null );
			m_DaysLabel.text = i + "日目";
		}
		else
		{
			m_GetStamp.SetActive( false );
			m_AcquiredStamp.SetActive( false );
			setIconTexture( false, null );
		}
	}


	public void setDetailIcon( LoginBonusMaster.Item data ) {
		IsIconMode = IconMode.Detail;
		m_GetStamp.SetActive( false );
		m_AcquiredStamp.SetActive( false );
		m_DaysLabel.gameObject.SetActive( false );
		setIconTexture( true, data );
	}
	
	
	public void setFriendIcon() {
		IsIconMode = IconMode.Friend;
		m_GetStamp.SetActive( false );
		m_AcquiredStamp.SetActive( false );
		m_DaysLabel.gameObject.SetActive( false );

		m_ItemIcons[0].SetRect( 0, 0, m_SingleSize.x, m_SingleSize.y );
		m_ItemIcons[0].transform.SetLocalPosX( 0 );
		m_ItemIcons[0].transform.SetLocalPosY( 0 );
		// The friend reward always shows the Coin type icon at single size.
		changeIconSpr( 0, (int)IconType.Coin, 0 );
		m_ItemIcons[1].gameObject.SetActive( false );
	}


	public void setTotalIcon( int day, LoginBonusMaster.Item data, int lstget_day, int elapsed, bool is_update )
	{
		// Cumulative rewards compare against the last claimed day as well as the elapsed count.
		swtichIconsMode( day, lstget_day, elapsed );
		// The Get stamp is shown up front only when is_update is set; otherwise it appears when a
		// stamp animation plays.
		m_GetStamp.SetActive( IsIconMode == IconMode.Get && is_update );
		m_AcquiredStamp.SetActive( IsIconMode == IconMode.Acquired );
		m_DaysLabel.text = data.m_Name;
		setIconTexture( true, data );
	}


	// 画像情報の更新
	private void setIconTexture( bool is_item, LoginBonusMaster.Item item1, LoginBonusMaster.Item item2 = null ) {
		// Two items: both icons at double size, offset diagonally by -m_DoubleSpace and
		// +m_DoubleSpace on x and y. One item: the first icon centered at single size and the
		// second hidden. No item: icons and label hidden, and the background, if present, set to
		// opaque black.
		if( is_item )
		{
			if( item2 != null ){
				m_ItemIcons[0].gameObject.SetActive( true );
				m_ItemIcons[0].SetRect( 0, 0, m_DoubleSize.x, m_DoubleSize.y );
				m_ItemIcons[0].transform.SetLocalPosX( - m_DoubleSpace );
				m_ItemIcons[0].transform.SetLocalPosY( - m_DoubleSpace );
				changeIconSpr( 0, item1.m_Type, item1.m_ItemID );					

				m_ItemIcons[1].gameObject.SetActive( true );
				m_ItemIcons[1].SetRect( 0, 0, m_DoubleSize.x, m_DoubleSize.y );
				m_ItemIcons[1].transform.SetLocalPosX( m_DoubleSpace );
				m_ItemIcons[1].transform.SetLocalPosY( m_DoubleSpace );
				changeIconSpr( 1, item2.m_Type, item2.m_ItemID );
			}else{
				m_ItemIcons[0].gameObject.SetActive( true );
				m_ItemIcons[0].SetRect( 0, 0, m_SingleSize.x, m_SingleSize.y );
				m_ItemIcons[0].transform.SetLocalPosX( 0 );
				m_ItemIcons[0].transform.SetLocalPosY( 0 );
				changeIconSpr( 0, item1.m_Type, item1.m_ItemID );
				m_ItemIcons[1].gameObject.SetActive( false );
			}
		}
		else
		{
			m_ItemIcons[0].gameObject.SetActive( false );
			m_ItemIcons[1].gameObject.SetActive( false );
			m_DaysLabel.gameObject.SetActive( false );
			if( m_BG != null )
			{
				m_BG.color = new Color( 0, 0, 0, 1f );
			}
		}
	}

	private void changeIconSpr( int i, int type_id, int item_id ) 
	{
		// Positive type ids use the second atlas in m_IconAtlas; type 0 is a character, and
		// item_id serves as both its master list position and its atlas lookup id.
		if( type_id > 0 )
		{
			m_ItemIcons[i].atlas = m_IconAtlas[1];
			m_ItemIcons[i].spriteName = m_IconTexName[type_id];
		}
		else
		{
			CharaMaster maste = DataLoader.GetMasterData<CharaMaster>();
			CharaMaster.Param param = maste.sheets[ 0 ].list[ item_id ];
			m_ItemIcons[i].atlas = SingletonMonoBehaviour<ListIconManager>.Instance.GetNormalAtlas( item_id );
			m_ItemIcons[i].spriteName = SingletonMonoBehaviour<ListIconManager>.Instance.GetNormalIconName( param );
		}
	}

	private void switchIconMode( int i, int elapsed_days ) {
		// With elapsed_days 3: days 1 and 2 are Acquired, day 3 is Get, and day 4 is Uncquired.
		if ( elapsed_days > i )
		{
			IsIconMode = IconMode.Acquired;
			IsAcquired = true;
		}
		else if ( elapsed_days == i )
		{
			IsIconMode = IconMode.Get;
			IsAcquired = false;
		}else{
			IsIconMode = IconMode.Uncquired;
			IsAcquired = false;
		}
	}

	private void swtichIconsMode( int now, int last, int elapsed ) {
		// E.g. now 5, last 3 and elapsed 6 give Get; last 5 or more gives Acquired; last 3 with
		// elapsed 4 gives Uncquired.
		if( last >= now )
			IsIconMode = IconMode.Acquired;
		else if( elapsed >= now )
			IsIconMode = IconMode.Get;
		else
			IsIconMode = IconMode.Uncquired;
	}

	/// <summary>
	/// Coroutine that ends when the stamp animation finishes, so callers can yield on it to play
	/// stamps one after another; it does nothing outside Get mode.
	/// </summary>
	public IEnumerator stampAnimPlay() {
		if( IsIconMode != IconMode.Get ) { yield break; }
		m_GetStamp.SetActive( true );
		Animation anim = m_GetAnim;
		// Stopping first makes the new clip start from the beginning even if one is already
		// playing.
		anim.Stop();
		anim.clip = m_StampAnim;
		anim.Play();
		SoundManager.Instance.Play( SoundPlayerType.Se, m_GetSound );
		while( anim.isPlaying )
		{
			yield return null;
		}
	}

	/// <summary>
	/// Same as stampAnimPlay but with the second clip, and it returns without waiting for the
	/// animation.
	/// </summary>
	public void NonStopAnimPlay() {
		if( IsIconMode != IconMode.Get ) { return; }
		m_GetStamp.SetActive( true );
		Animation anim = m_GetAnim;
		anim.Stop();
		anim.clip = m_StampAnim2;
		anim.Play();
		SoundManager.Instance.Play( SoundPlayerType.Se, m_GetSound );
	}

}
