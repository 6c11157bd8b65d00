/*
 * Runs the whole login bonus sequence. setData turns the payload into up to four child windows
 * (event table, normal table, cumulative-days reward and friend bonus), each spawned at x=1000.
 * playAnim walks through them in LoginBonusShowMode order: it slides each window to x=0, plays its
 * animation and waits until LoginBonusMode moves on. changeNextMode, called from a table's pushOK
 * or from pushBlackBoard, drives each step, and missing windows are skipped by setting the mode
 * directly. When the sequence ends, the object is destroyed and a web view opens. The nested
 * classes convert payload records into display data, and the test members only feed the
 * setTest...Day helpers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ログインボーナスウィンドウ
/// ログインアイテム、フレンドボーナス、入手日数による総支給アイテム
/// ログインボーナスはイベントアイテム→通常アイテム	という順番で表示される
/// フレンドボーナスは受領可能な場合に表示
/// </summary>
public class LoginBonusWindow : MonoBehaviour 
{
	//次からウィジェットリスト
	#region widget_list
	[SerializeField] private UIButton m_BlackBoardBtn;							// ウィンドウ内の黒ボードを押すボタン

	#endregion
	//ここまでウィジェットリスト
	public enum LoginBonusShowMode{ Event, Normal, Total, Friend, End };	// イベントボーナス、通常ボーナス、総支給ボーナス、フレンドボーナスの順番で表示する


	/// <summary>
	/// These test lists are built in the constructor; only the setTest...Day helpers read their
	/// counts.
	/// </summary>
	public 	List<TestLoginBonusData> 	test_Normal_data;				// テストの通常のログインデータ
	public 	List<TestLoginBonusData> 	test_Event_data;				// テストのイベントのログインデータ
	public 	int 						m_NormalElapsedDays;			// テスト用通常の経過日数
	public 	int 						m_EventElapsedDays;				// テスト用イベントの経過日数
	/// <summary>
	/// Set by chkTotalWindowOpen from the payload before createTotalBonusWindow passes both values
	/// to the total window.
	/// </summary>
	private int							m_TotalElapseDays;				// 総経過日数
	private int							m_TotalLastGetDays;				// 前回受領日数
	public 	TestFriendBonusData 		test_Friend_data;				// フレンドボーナスのログインデータ
	
	// テーブルのPrefs
	// テーブルのウィンドウ
	[SerializeField] private GameObject 			m_TableWindowPrefs;	// テーブルのウィンドウ
	private LoginBonusTableWindow		m_TableNormalWindow;		// 通常のテーブル
	private LoginBonusTableWindow		m_TableEventWindow;			// イベントのテーブル
	
	// フレンドボーナスのウィンドウ
	[SerializeField] private GameObject 			m_FriendBonusWindowPrefs;		// フレンドボーナスのウィンドウ
	private FriendBonusWindow		m_FriendBonusWindow;		// フレンドボーナスのウィンドウ

	// 総支給日数のウィンドウ
	[SerializeField] private GameObject 			m_TotalWindowPrefs;		// 総支給日数のウィンドウ
	private TotalBonusWindow		m_TotalWindow;			// 総支給日数のウィンドウ
	
	/// <summary>
	/// Master list of cumulative-day bonuses, loaded in Awake. chkTotalWindowOpen expects it
	/// ordered by ascending m_Day, and setTestTotalDay takes its last entry as the maximum day.
	/// </summary>
	private List<LoginBonusMaster.TotalBonusData>	m_TotalBonusData;
	private LoginBonusTableData		m_NormalBonusData;		// 通常の表示データ
	private LoginBonusTableData		m_EventBonusData;		// イベントの表示データ

	/// <summary>
	/// 現在表示しているテーブルのモード
	/// </summary>
	public 	LoginBonusShowMode			LoginBonusMode	{ get; private set; }	

	/// <summary>
	/// ウィンドウのブラックボードのブールをかける
	/// </summary>
	public bool							BlackBoardEnable 
	{
		set
		{
			// Shows or hides the whole button object. playAnim's writes to enabled instead switch
			// only the button component, leaving the object visible.
			m_BlackBoardBtn.gameObject.SetActive(value);
		}
	}	
	
	/// <summary>
	/// Builds nine normal and nine event test days, some of them with two items, plus one friend
	/// test record.
	/// </summary>
	public LoginBonusWindow()
	{
		// テストデータ作成 通常
		List<TestLoginBonusData> data = new List<TestLoginBonusData>();
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム1-1", 10, 1, 3), new TestItemData("アイテム1-2", 2, 3, 0)) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム2-1", 10, 2, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム3-1", 10, 3, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム4-1", 10, 4, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム5-1", 10, 5, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム6-1", 10, 1, 4) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム7-1", 10, 2, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム8-1", 10, 3, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム9-1", 10, 4, 0) ) );
		test_Normal_data 			= data;
		
		// テストデータ作成 イベント
		data 						= new List<TestLoginBonusData>();
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム1-1", 10, 5, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム2-1", 10, 4, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム3-1", 10, 3, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム4-1", 10, 2, 0), new TestItemData("アイテム4-2", 10, 1, 2) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム5-1", 10, 5, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム6-1", 10, 4, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム7-1", 10, 3, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム8-1", 10, 2, 0) ) );
		data.Add( new TestLoginBonusData( true, new TestItemData("アイテム9-1", 10, 1, 6) ) );
		test_Event_data 			= data;

		// フレンドボーナスのテストデータ
		test_Friend_data			= new TestFriendBonusData( 0, 200, 200);		
	}

	// 通常のテスト経過日数の設定 日数、リターンval
	public int setTestNormalDay( int val )
	{
		m_NormalElapsedDays 			= val;
		// Wraps days past the list length. With nine test days, 10 becomes 1 and 12 becomes 3. A
		// value equal to the count is kept as it is.
		if (m_NormalElapsedDays > test_Normal_data.Count)
		{
			m_NormalElapsedDays = m_NormalElapsedDays % test_Normal_data.Count;
		}
		return m_NormalElapsedDays;
	}

	// イベントのテスト経過日数の設定
	public int setTestEventDay( int val )
	{
		m_EventElapsedDays				= val;
		if (m_EventElapsedDays > test_Event_data.Count)
		{
			m_EventElapsedDays = m_EventElapsedDays % test_Event_data.Count;
		}
		return m_EventElapsedDays;
	}
	
	// テスト用総経過
	public int setTestTotalDay( int val )
	{
		m_TotalElapseDays				= val;
		// Wraps against the day of the last master entry, so a last day of 30 turns 35 into 5.
		// This needs Awake to have loaded the list first.
		int max_day						= m_TotalBonusData[m_TotalBonusData.Count-1].m_Day;
		
		// 経過日数の計算
		if ( m_TotalElapseDays > max_day )
		{
			m_TotalElapseDays = m_TotalElapseDays % max_day;
		}
		return m_TotalElapseDays;
	}

	private void Awake()
	{
		// Loaded in Awake so the list is ready before setData, chkTotalWindowOpen or
		// setTestTotalDay read it.
		m_TotalBonusData		= DataLoader.GetMasterData<LoginBonusMaster>().m_BonusList;
	}

	private void Start () 
	{
	}

	// データによってアニメーションのモードを選択
	public void setData(NwDataLoginbonus data = null)
	{
		// データによって表示するログインボーナスを選択
		// フレンドボーナス
		if (data._04 != null )
		{
			// The checks run from the last window shown to the first. LoginBonusMode therefore
			// ends at the earliest window that exists; normal and friend data alone leave it at
			// Normal.
			createFriendBonusWindow(data._04);
			LoginBonusMode = LoginBonusShowMode.Friend;
		}

		// The && short-circuit runs chkTotalWindowOpen first. It stores the elapsed and
		// last-received days that createTotalBonusWindow then hands to the window.
		if (data._03 != null && chkTotalWindowOpen(data._03) == true)
		{
			createTotalBonusWindow();
			LoginBonusMode = LoginBonusShowMode.Total;
		}
		
		if (data._02 != null )
		{
			m_NormalBonusData = new LoginBonusTableData(data._02);
			createNormalBonusWindow();
			LoginBonusMode = LoginBonusShowMode.Normal;
		}

		// イベントのデータだけ特殊＝イベント以外のデータとイベントのデータ
		if (data._01 != null && data._01._00 > 0)
		{
			// An event table is built only when _00 is above zero. That same value becomes
			// m_LoginCount, which the table receives as its elapsed days.
			m_EventBonusData = new LoginBonusTableData(data._01);
			createEventBonusWindow();
			LoginBonusMode = LoginBonusShowMode.Event;
		}
	}

	/// <summary>
	/// フレンドボーナスのウィンドウ作成
	/// </summary>
	private void createFriendBonusWindow(NwDataLoginbonus.Data04 data)
	{
		if (m_FriendBonusWindowPrefs != null)
		{
			GameObject go			= NGUITools.AddChild( this.gameObject, m_FriendBonusWindowPrefs );
			m_FriendBonusWindow		= go.GetComponent<FriendBonusWindow>();
			m_FriendBonusWindow.setData( data );
			// Parked at x=1000 until playAnim slides it to 0 in its turn. All four windows are
			// created this way.
			m_FriendBonusWindow.transform.SetLocalPosX( 1000f );
		}
	}

	/// <summary>
	/// 総支給日数のウィンドウの表示
	/// </summary>
	private void createTotalBonusWindow()
	{
		if (m_TotalWindowPrefs != null)
		{
			GameObject go			= NGUITools.AddChild( this.gameObject, m_TotalWindowPrefs );
			m_TotalWindow			= go.GetComponent<TotalBonusWindow>();
			m_TotalWindow.setData( m_TotalBonusData, m_TotalLastGetDays, m_TotalElapseDays );
			m_TotalWindow.transform.SetLocalPosX( 1000f );
		}
	}

	/// <summary>
	/// 通常のログインボーナスの表示
	/// </summary>
	public void createNormalBonusWindow()
	{
		if ( m_TableWindowPrefs != null )
		{
			GameObject go				= NGUITools.AddChild( this.gameObject, m_TableWindowPrefs );
			m_TableNormalWindow			= go.GetComponent<LoginBonusTableWindow>();
			// The table's login count is passed as its elapsed days, which the table forwards to
			// every stamp icon.
			m_TableNormalWindow.setData( m_NormalBonusData, m_NormalBonusData.m_LoginCount, this );
			m_TableNormalWindow.transform.SetLocalPosX( 1000f );
		}
	}

	/// <summary>
	/// イベントのログインボーナスの表示
	/// </summary>
	public void createEventBonusWindow()
	{
		if ( m_TableWindowPrefs != null )
		{
			GameObject go				= NGUITools.AddChild( this.gameObject, m_TableWindowPrefs );
			m_TableEventWindow			= go.GetComponent<LoginBonusTableWindow>();
			m_TableEventWindow.setData( m_EventBonusData, m_EventBonusData.m_LoginCount, this, true);
			m_TableEventWindow.transform.SetLocalPosX( 1000f );
		}
	}

	/// <summary>
	/// 総支給ウィンドウの表示を行うかを受け取る
	/// </summary>
	/// <returns><c>true</c>, if total window open was chked, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	private bool chkTotalWindowOpen( NwDataLoginbonus.Data03 data)
	{
		int win_cnt 						= 0;
		// 総支給の経過データの保存
		m_TotalElapseDays					= data._00;
		m_TotalLastGetDays					= data._01;

		LHDebug.LogWarning("chk total  Elapse:"+m_TotalElapseDays.ToString()+" LastGet:"+m_TotalLastGetDays.ToString());

		foreach( var item in m_TotalBonusData)
		{
			// Counts master days that fall after the last-received day and up to the elapsed day.
			// With days 5, 10 and 15, elapsed 12 and last received 7, only 10 counts, so the
			// window opens. Breaking at the first day past elapsed relies on ascending order.
			if (item.m_Day > m_TotalElapseDays)	// 経過日数を超え始めたら打ち切り
			{
				break;
			}

			// 経過日数の間
			if ( (item.m_Day > m_TotalLastGetDays) && (item.m_Day <= m_TotalElapseDays) )
			{
				win_cnt++;
			}
		}
		return (win_cnt > 0);
	}
	
	/// <summary>
	/// 各ウィンドウのアニメーション 
	/// </summary>
	public IEnumerator playAnim()
	{
		// 最初は黒板ボタンは押させない
		m_BlackBoardBtn.enabled					= false;

		// イベントのボーナスの表示
		if (m_TableEventWindow != null)
		{
			// Each stage follows the same steps: slide in, wait half a second, play the window's
			// animation, then yield one frame at a time until changeNextMode moves the mode on.
			m_TableEventWindow.transform.SetLocalPosX( 0f );
			yield return new WaitForSeconds(0.5f);

			yield return StartCoroutine(m_TableEventWindow.playAnim());
			while ( LoginBonusMode == LoginBonusShowMode.Event)
			{
				yield return null;
			}
			
			m_TableEventWindow.windowDestroy();
			// Shows the board object again. Clicks still depend on enabled, which stays false
			// until the total or friend stage turns it on.
			BlackBoardEnable						= true;
		}
		else
		{
			// イベントウィンドウ無しならモードを通常に移す
			LoginBonusMode 							= LoginBonusShowMode.Normal;
		}

		// 通常のテーブルの表示
		if ( m_TableNormalWindow != null)
		{
			m_TableNormalWindow.transform.SetLocalPosX( 0f );
			yield return new WaitForSeconds(0.5f);

			yield return StartCoroutine(m_TableNormalWindow.playAnim());
			while ( LoginBonusMode == LoginBonusShowMode.Normal )
			{
				yield return null;
			}

			m_TableNormalWindow.windowDestroy();
			BlackBoardEnable						= true;
		}
		else
		{
			// A missing stage is skipped by setting the mode by hand, because no window exists to
			// call changeNextMode.
			LoginBonusMode 							= LoginBonusShowMode.Total;
		}

		// 総支給のウィンドウの表示
		if ( m_TotalWindow != null )
		{
			m_TotalWindow.show();
			m_TotalWindow.transform.SetLocalPosX( 0f );
			yield return new WaitForSeconds(0.5f);
			
			// アニメーションと総支給のテキスト表示
			yield return StartCoroutine(m_TotalWindow.playAnim());

			// Clicks on the board are enabled only after the animation has finished; a press then
			// goes through pushBlackBoard to changeNextMode and ends the stage.
			m_BlackBoardBtn.enabled					= true;

			while (LoginBonusMode == LoginBonusShowMode.Total)
			{
				yield return null;
			}

			m_TotalWindow.windowDestroy();
			// Disabled again until the next stage's animation has finished.
			m_BlackBoardBtn.enabled					= false;
		}
		else
		{
			LoginBonusMode 							= LoginBonusShowMode.Friend;
		}

		// フレンドボーナスのウィンドウの表示
		if ( m_FriendBonusWindow != null )
		{
			m_FriendBonusWindow.transform.SetLocalPosX( 0f );
			yield return new WaitForSeconds(0.5f);

			// アニメーション
			yield return StartCoroutine(m_FriendBonusWindow.playAnim());

			// フレンドサポートカードのウィンドウは全部表示後に受け取りボタンを押させ可能にする
			m_BlackBoardBtn.enabled					= true;
			while (LoginBonusMode == LoginBonusShowMode.Friend)
			{
				yield return null;
			}

			m_FriendBonusWindow.windowDestroy();
			m_BlackBoardBtn.enabled					= false;
		}
		else
		{
			// With no friend window, the mode goes straight to End.
			LoginBonusMode = LoginBonusShowMode.End;
		}

		// No yield follows, so the two steps below still run within this same coroutine step.
		windowDestroy();

		// ログインボーナスのウィンドウ全体の終了
		m_BlackBoardBtn.enabled						= true;
		// Opens a web view at the network config's base URL joined with a localized path.
		SingletonMonoBehaviour<WebViewManager>.Instance.openURL(
			 SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL + Localization.Get("WebView_NewInfo_URL"),
			"最新情報");
	}
	
	/// <summary>
	/// ウィンドウの破棄
	/// </summary>
	public void windowDestroy()
	{
		NGUITools.Destroy( this.gameObject );
	}
	
	/// <summary>
	/// モードを一つ先に移す	 
	/// </summary>
	public void changeNextMode()
	{
		// Advances one step in enum order. End has no case, so further calls leave the mode at
		// End.
		switch ( LoginBonusMode )
		{
		case LoginBonusShowMode.Event:
			LoginBonusMode 					= LoginBonusShowMode.Normal;
			break;
		case LoginBonusShowMode.Normal:
			LoginBonusMode 					= LoginBonusShowMode.Total;
			break;
		case LoginBonusShowMode.Total:
			LoginBonusMode 					= LoginBonusShowMode.Friend;
			break;
		case LoginBonusShowMode.Friend:
			LoginBonusMode 					= LoginBonusShowMode.End;
			break;
		}
	}
		
	/// <summary>
	/// 黒いボードが押された
	/// </summary>
	public void pushBlackBoard()
	{
		changeNextMode();
	}
	
	/// <summary>
	/// テスト用アイテデータ
	/// </summary>
	public class TestItemData
	{
		public string m_Name;		// アイテム名
		public int m_Count;			// 個数
		public int m_Type;			// アイテムのタイプ
		public int m_ItemID;		// アイテムのID
		
		public TestItemData(string name, int cnt, int type, int id)
		{
			m_Name					= name;
			m_Count					= cnt;
			m_Type					= type;
			m_ItemID				= id;
		}
	}
	
	/// <summary>
	/// テスト用ログインボーナスデータ
	/// </summary>
	public class TestLoginBonusData
	{
		public bool m_IsItem;										// アイテムのデータか
		public List<LoginBonusMaster.Item> m_Item;					// 入手するアイテムのリスト
		
		/// <summary>
		/// Copies up to two test items into master item records. Null arguments are skipped, so a
		/// test day has zero, one or two items.
		/// </summary>
		public TestLoginBonusData(bool IsItem, TestItemData item1 = null, TestItemData item2 = null )
		{
			m_IsItem				= IsItem;
			
			m_Item					= new List<LoginBonusMaster.Item>();
			if ( item1 != null )
			{
				LoginBonusMaster.Item add_item 				= new LoginBonusMaster.Item();
				add_item.m_Name 							= item1.m_Name;
				add_item.m_Count 							= item1.m_Count;
				add_item.m_Type 							= item1.m_Type;
				add_item.m_ItemID 							= item1.m_ItemID;
				m_Item.Add( add_item );
			}
			if ( item2 != null )
			{
				LoginBonusMaster.Item add_item 				= new LoginBonusMaster.Item();
				add_item.m_Name 							= item2.m_Name;
				add_item.m_Count 							= item2.m_Count;
				add_item.m_Type 							= item2.m_Type;
				add_item.m_ItemID 							= item2.m_ItemID;
				m_Item.Add( add_item );
			}
		}
	};

	/// <summary>
	/// 通常、イベントのテーブルデータ
	/// </summary>
	public class LoginBonusTableData
	{
		public int m_LoginCount;														// アイテムの日数
		public int m_SeatNum;															// 連日数
		public string m_EventName;														// イベント名称
		public string m_EventBGData;													// イベントの背景データ
		public List<ItemTableData> m_Item;												// アイテムテーブルのデータ
		
		// 通常のテーブルの時
		public LoginBonusTableData( NwDataLoginbonus.Data02 data )
		{
			// Normal table: _00 becomes m_SeatNum, which is formatted into the normal title, and
			// _01 is the login count. There is no event name or background.
			m_SeatNum																	= data._00;
			m_LoginCount																= data._01;
			m_EventName																	= string.Empty;
			m_EventBGData																= string.Empty;

			m_Item																		= new List<ItemTableData>();
			for (int i=0;i<data._02.Length;++i)
			{
				m_Item.Add(new ItemTableData(data._02[i]));
			}
		}

		// イベントのテーブルの時
		public LoginBonusTableData( NwDataLoginbonus.Data01 data)
		{
			// Event table: m_SeatNum is set to 0 because event mode shows the event name as its
			// title instead. Items come from _03.
			m_SeatNum																	= 0;
			m_LoginCount																= data._00;
			m_EventName																	= data._01;
			m_EventBGData																= data._02;

			m_Item																		= new List<ItemTableData>();
			for (int i=0;i<data._03.Length;++i)
			{
				m_Item.Add(new ItemTableData(data._03[i]));
			}
		}
	};

	/// <summary>
	/// アイテムテーブルデータ
	/// </summary>
	public class ItemTableData
	{
		public List<LoginBonusMaster.Item> m_Item;										// 獲得できるアイテムデータ(タイプとアイテムID)	

		// 通常の登録
		public ItemTableData(NwDataLoginbonus.ItemData data)
		{
			// The first item is always added; a second is added only when _03 is not -1. The list
			// therefore has one or two entries, matching the two slots the table's detail view
			// fills.
			m_Item 																		= new List<LoginBonusMaster.Item>();
			LoginBonusMaster.Item temp_item												= new LoginBonusMaster.Item();
			temp_item.m_Type 															= data._00;
			temp_item.m_ItemID 															= data._01;
			temp_item.m_Count 															= data._02;
			
			// アイテムマスターのあるアイテムリストから取得
			temp_item.m_Name 															= getItemName(temp_item.m_Type, temp_item.m_ItemID);
			m_Item.Add( temp_item);

			// 複数アイテムがある場合の登録
			if (data._03 != -1)
			{
				LoginBonusMaster.Item temp_item2										= new LoginBonusMaster.Item();
				temp_item2.m_Type 														= data._03;
				temp_item2.m_ItemID 													= data._04;
				temp_item2.m_Count 														= data._05;

				// アイテムマスターのあるアイテムリストから取得
				temp_item2.m_Name 														= getItemName(temp_item2.m_Type, temp_item2.m_ItemID);
				m_Item.Add( temp_item2 );
			}
		}

		/// <summary>
		/// 名前を取得
		/// </summary>
		/// <returns>The item name.</returns>
		/// <param name="type_id">Type identifier.</param>
		/// <param name="item_id">Item identifier.</param>
		public string getItemName( int type_id, int item_id )
		{
			string ret_txt																= string.Empty;
			// Type 0 reads the name from the first sheet of the character master at index item_id.
			// Any other type reads items[type_id] from the item master, where item_id is not used.
			if (type_id == 0)	// キャラならキャラのマスタから取得
			{
				CharaMaster chara_master												= DataLoader.GetMasterData<CharaMaster>();
				CharaMaster.Param chara_param											= chara_master.sheets[0].list[item_id];
				ret_txt 																= chara_param.name;
			}
			else	// アイテムならアイテムのマスタから取得
			{
				ItemMaster.ItemData item_data											= DataLoader.GetMasterData<ItemMaster>().items[type_id];
				ret_txt 																= item_data.itemName;
			}

			return ret_txt;
		}
	};

	/// <summary>
	/// テスト用のフレンドのログインボーナスデータ
	/// </summary>
	public class TestFriendBonusData
	{
		public bool m_IsSupport;			// サポートカードかどうか
		public int m_SupportCnt;			// サポートカード数
		public int m_SupportPoint;			// サポートポイント
		public int m_DefPoint;				// 通常ポイント

		// テストデータのセット
		public TestFriendBonusData(int support_cnt, int support_point, int def_point)
		{
			m_SupportCnt					= support_cnt;
			m_SupportPoint					= support_point;
			m_DefPoint						= def_point;
			// Derived from the count, so the constructor's test record (0, 200, 200) is not a
			// support card.
			m_IsSupport						= (m_SupportCnt > 0); 
		}
	}

	public delegate void LoginBonusGetEffectEndDel();
}
