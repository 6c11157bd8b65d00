/*
 * Builds one stamp-card panel of the login bonus. setData stores the table data and the elapsed
 * day count, lays out a fixed grid of nine stamp icons, picks the background and fills in the
 * title and the reward detail for the current icon. LoginBonusWindow creates the panel and later
 * runs playAnim, which stamps the current icon and then reveals the reward window. pushOK hands
 * control back by advancing the parent's display mode. setData must run before playAnim, because
 * playAnim reads the icon list and index that createTable fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ログインボーナス用テーブルスクリプト
/// </summary>
public class LoginBonusTableWindow : MonoBehaviour 
{
	// テーブルの個数
	public const int TABLE_ICON_COUNT_MAX = 9;

	//次からウィジェットリスト
	#region widget_list

	[SerializeField] private UITable m_StampTable;			// スタンプを押すテーブル

	[SerializeField] private UILabel m_Title;				// タイトル 
	[SerializeField] private UILabel m_Description;			// 内容説明
	[SerializeField] private UILabel m_GetBonusTitle;		// 報酬を得られるタイトル

	[SerializeField] private List<LoginBonusIcon> m_GetItemIcons;	// 獲得するアイテムアイコン
	[SerializeField] private List<UILabel> m_GetItemName;			// 獲得するアイテム名


	[SerializeField] private UISprite m_BG;				// 背景(通常、イベント時など切り替えに使用)

	[SerializeField] private float m_DoubleIconSpace;	// アイコンが二つ出たときの偏差
	[SerializeField] private float m_DoubleNameSpace;	// アイテム名が二つ出たときの偏差
	
	#endregion
	//ここまでウィジェットリスト
	
	// テーブルのPrefs
	[SerializeField] private GameObject m_StampIconPrefs;	// スタンプのアイコンPrefs
	private List<LoginBonusIcon> m_Icons;

	// 獲得アイテムのウィンドウ				// スタンプを押した後表示される獲得アイテムのウィンドウ
	[SerializeField] private GameObject m_GetItemWindow;

	// ログインボーナスのデータ
	private LoginBonusWindow.LoginBonusTableData	m_data;			// ログインボーナスのデータ
	// ログインボーナスの日数
	public 	int	ElapsedDays 	{ get; set; }					// 経過日数
	public 	int CurIconIndex	{ get; private set; }			// 現在のアイコン番号
	public 	bool IsEventWindow	{ get; private set; }			// イベントのウィンドウか
	// ペアレント
	private LoginBonusWindow		m_Parent;					// ペアレント
	
	private void Awake () 
	{
	}

	private void Start () 
	{
	}

	/// <summary>
	/// データのセット 
	/// </summary>
	public void setData(LoginBonusWindow.LoginBonusTableData data, int elapsed, LoginBonusWindow parent, bool is_event = false )
	{
		// 格納ウィンドウを取得
		m_Parent 					= parent;

		// The icon list is rebuilt on each setData call. createTable appends to it, and setDetail
		// and playAnim index into it.
		m_Icons 					= new List<LoginBonusIcon>();
		m_data 						= data;
		ElapsedDays 				= elapsed;
		IsEventWindow 				= is_event;
		// Order matters: setDetail reads CurIconIndex, and only createTable sets it.
		createTable();
		setWindowBG();
		setDetail();
	}

	/// <summary>
	/// テーブル作成 
	/// </summary>
	private void createTable()
	{
		// Nine icons are always created, even when the data has fewer days. Icons past the end of
		// the data get null data, so the grid keeps its shape.
		for (int i = 0; i < TABLE_ICON_COUNT_MAX; i++)
		{
			GameObject go = NGUITools.AddChild(m_StampTable.gameObject, m_StampIconPrefs);
			m_Icons.Add( go.GetComponent<LoginBonusIcon>() );
			if (i < m_data.m_Item.Count)
			{
				m_Icons[i].setData(i, m_data.m_Item[i], ElapsedDays);
				// If several icons report Get mode, the last one wins. If none does, CurIconIndex
				// keeps its previous value, which is 0 on the first call.
				if ( m_Icons[i].IsIconMode == LoginBonusIcon.IconMode.Get )
				{
					CurIconIndex = i;
				}
			}
			else
			{
				m_Icons[i].setData(i, null, ElapsedDays);
			}
		}
		// Repositioning once, after all children are added, lays out the whole grid in one pass.
		m_StampTable.Reposition();
	}

	/// <summary>
	/// ウィンドウの背景の設定 イベントとそうでないときの背景を切り替える
	/// </summary>
	private void setWindowBG()
	{
		string bg_sprite = (IsEventWindow == true) ? "TextFlame" : "button";	// 背景設定
		m_BG.spriteName = bg_sprite;
	}

	/// <summary>
	/// 詳細ウィンドウの設定 
	/// </summary>
	private void setDetail()
	{
		LoginBonusWindow.ItemTableData item_data = m_data.m_Item[CurIconIndex];
		
		// 一つ目のタイトル、説明の文
		if (IsEventWindow == true)
		{
			// イベント
			m_Title.text 						= m_data.m_EventName;
		}
		else
		{
			// 通常
			m_Title.text 						= string.Format(Localization.Get("LoginBonus_Normal_Title"), m_data.m_SeatNum);
		}
		m_Description.text 						= Localization.Get("LoginBonus_Normal_Description");
		// 獲得報酬のタイトル
		m_GetBonusTitle.text					= Localization.Get("LoginBonus_Normal_GetBonus_Title");

		// アイテム詳細の数によるラベルや位置の変更 ============
		for (int i = 0; i < 2; ++i)
		{
			// Both slots are hidden first, so a slot is only visible when this day actually has an
			// item for it.
			m_GetItemName[i].gameObject.SetActive(false);
			if (item_data.m_Item.Count > i)
			{
				m_GetItemName[i].gameObject.SetActive(true);
				m_GetItemName[i].text 			= string.Format(Localization.Get("LoginBonus_Under_GetBonus_ItemDetail"), item_data.m_Item[i].m_Name, item_data.m_Item[i].m_Count);
			}
		}
		// アイテムが二つ出る
		if (item_data.m_Item.Count > 1)
		{
			// With two items the names sit at +m_DoubleNameSpace and -m_DoubleNameSpace on Y, so
			// 20 gives 20 and -20. With one item the first name is centred at 0.
			m_GetItemName[0].transform.SetLocalPosY(m_DoubleNameSpace);
			m_GetItemName[1].transform.SetLocalPosY(-m_DoubleNameSpace);
		}
		else	// 一つ
		{
			m_GetItemName[0].transform.SetLocalPosY(0f);
		}
		
		// アイテムのアイコンを表示
		for (int i = 0; i < 2; ++i)
		{
			m_GetItemIcons[i].gameObject.SetActive(false);
			if (item_data.m_Item.Count > i)
			{
				m_GetItemIcons[i].gameObject.SetActive(true);
				m_GetItemIcons[i].setDetailIcon(item_data.m_Item[i]);
			}
		}
		// アイテムが二つ出る
		if (item_data.m_Item.Count > 1)
		{
			// Icons spread along X the other way round: the first sits left at -m_DoubleIconSpace
			// and the second sits right.
			m_GetItemIcons[0].transform.SetLocalPosX(-m_DoubleIconSpace);
			m_GetItemIcons[1].transform.SetLocalPosX(m_DoubleIconSpace);
		}
		else	// 一つ
		{
			m_GetItemIcons[0].transform.SetLocalPosX(0f);
		}
	}

	/// <summary>
	/// アニメーションプレイ
	/// </summary>
	public IEnumerator playAnim()
	{
		// Waits for the stamp animation on the current icon and then one more second before the
		// reward window appears.
		yield return StartCoroutine(m_Icons[CurIconIndex].stampAnimPlay());
		yield return new WaitForSeconds(1.0f);
		m_GetItemWindow.SetActive(true);
	}

	/// <summary>
	/// ウィンドウの破棄
	/// </summary>
	public void windowDestroy()
	{
		NGUITools.Destroy( this.gameObject );
	}
	
	/// <summary>
	/// OK文字が押された
	/// </summary>
	public void pushOK()
	{
		// ペアレントに次へのタグを送信
		if (m_Parent != null)
		{
			// Advancing the parent's mode releases the parent's playAnim loop, which waits while
			// the mode stays on this panel's stage.
			m_Parent.changeNextMode();
		}
	}
}
