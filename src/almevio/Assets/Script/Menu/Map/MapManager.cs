/*
 * Builds and drives a vertically scrolling world map. setMapData groups area records by world
 * number and spawns one list item per world in descending world order. A coroutine then runs one
 * frame later, records the scroll view's rest position and jumps to either the newly opened world
 * or the remembered one. Up/down buttons, drags and the shortcut window all move the shared index
 * m_WorldCnt within 0..m_MaxWorldCnt-1, move the character marker between items and ask
 * UICenterOnChild to spring to the item. startNewAreaAnim plays the unlock sequence once and then
 * clears the pending area, while a separate coroutine loop keeps respawning the per-world windmill
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CybeVex;

public class MapManager : MonoBehaviour
{

	#region SerializeField
	[SerializeField]
	private UIScrollView	m_ScrollView;

	[SerializeField]
	private UIScrollBar		m_ScrollBar;

	[SerializeField]
	private UIGrid			m_Grid;

	[SerializeField]
	private GameObject		m_UpBtn;

	[SerializeField]
	private GameObject		m_DownBtn;

	[SerializeField]
	private GameObject		m_MapListItemPrefs;

	/// <summary>
	/// One item per world. Index 0 holds the highest world number and index i holds world
	/// m_MaxWorldCnt - i, so moving to a lower index means moving to a higher world.
	/// </summary>
	private List< MapListItem >	m_MapListItems;

	[SerializeField]
	private GameObject			m_BlackBoard;

	[SerializeField]
	private UICenterOnChild		m_CenterOnChild;

	// 移動中エネミーのクリアランス
	[SerializeField]
	private GameObject			m_MapClearance;

	// 目隠し雲オープンクリアランス
	[SerializeField]
	private GameObject			m_BlindCloudPanel;
	#endregion


	// 初期スクロールビュー座標
	private Vector3		m_DefScrViewPos;

	// 初期クリップオフセット
	private Vector2		m_DefOffset;

	// マップ情報
	private NwDataDungeonNormalArea[]	m_data;

	// 現在のワールドＩＤ
	private int	m_WorldCnt;

	// 最大のワールドＩＤ
	private int m_MaxWorldCnt;

	// 初期化済みかどうか
	private bool m_IsInit;

	/// <summary>
	/// Assigned from outside. startNewAreaAnim runs its animation and then sets it back to null, so
	/// it must be non-null whenever the pending area's _00 is not 1.
	/// </summary>
	public MapListItem 	NewAreaData	{ get;set; }

	/// <summary>
	/// Set by getNeworMemWorldID when the pending area's world is beyond the remembered one. It
	/// selects the zoom-in branch of startNewAreaAnim and is cleared at its end.
	/// </summary>
	public bool			IsNewMap			{ get;set; }

	#region 風車オブジェ

	/// <summary>
	/// Pause in seconds between the end of one windmill pass and the spawning of the next.
	/// </summary>
	[SerializeField]
	private float		m_FlyingReloadTime;

	[SerializeField]
	private GameObject	m_FlyingObj;

	/// <summary>
	/// Replaced by setFlyingObj with the animators of each spawned object; playFlyingObj waits for
	/// this one and then m_FlyingAnim2 to play through.
	/// </summary>
	[SerializeField]
	private Animator	m_FlyingAnim1;

	[SerializeField]
	private Animator	m_FlyingAnim2;

	[SerializeField]
	private GameObject[]	m_FlyingObjPrefs;

	/// <summary>
	/// Set once startFlyingObj has run, so that OnEnable restarts the loop, which Unity stops
	/// whenever this object is disabled.
	/// </summary>
	private bool	m_FlyingObjStart;
	#endregion

	#region 目隠し雲
	[SerializeField]
	private GameObject	m_BlindCloudPrefs;

	/// <summary>
	/// Indexed by the top item's world number minus one. The value is compared with area IDs in _00
	/// to decide whether the top world gets a blind cloud.
	/// </summary>
	[SerializeField]
	private int[]		m_OpenCloudID;

	/// <summary>
	/// Cloud attached to item 0 by setMapData. openCloudAnim destroys it, and listClear drops the
	/// reference because destroying the items removes it too.
	/// </summary>
	private GameObject	m_BlindCloud;
	#endregion


	#region ショートカットボタン
	[SerializeField]
	private GameObject	m_BlindFrame;

	[SerializeField]
	private GameObject	m_ShortCutAnimPrefs;

	/// <summary>
	/// Overwritten with the instance spawned by getNeworMemWorldID; startNewAreaAnim unpauses it
	/// and then destroys it.
	/// </summary>
	[SerializeField]
	private Animator	m_ShortCutAnim;

	[SerializeField]
	private SoundData	m_ShortCutSound;
	#endregion


	[SerializeField]
	private GameObject	m_EventBtn;

	[SerializeField]
	private GameObject	m_ShortCutBtn;

	// 座標移動ボタン押下
	private bool m_IsPushScrBtn;

	// 座標移動ボタン押下
	public bool IsPushScrBtn
	{
		// True from an up/down button press until OnSpringFinish; further presses are ignored
		// while it is set.
		get
		{
			return m_IsPushScrBtn;
		}
	}

	// ドラッグ中
	private bool		m_IsDraging;

	// ドラッグスタート座標
	private Vector2		m_DragStartPos;


	public Sprite GetCurMapBG
	{
		get
		{
			// Valid only after setMapData has built the list.
			return m_MapListItems[m_WorldCnt].GetBgSprite;
		}
	}

	/// <summary>
	/// Cleared at the end of startNewAreaAnim; set elsewhere.
	/// </summary>
	public bool IsTouchLock { get;set; }

	public bool ScrollEnable
	{
		set
		{
			m_ScrollView.enabled = value;
		}
	}

	private void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// Registered once here, so OnScrollBar runs on every scrollbar value change, including
		// those caused by dragging.
		EventDelegate.Add(m_ScrollBar.onChange, OnScrollBar);
	}

	void OnEnable()
	{
		// Undoes setMapCloudEscape, which parks the marker at x 10000.
		m_MapClearance.transform.SetLocalPosX(0);

		if(m_FlyingObjStart)
		{
			StartCoroutine(playFlyingObj());
		}
	}

	/// <summary>
	/// Rebuilds the whole list from the current stage data and may be called again. It needs at
	/// least one world, because item 0 is read right after the loop.
	/// </summary>
	public void setMapData()
	{
		// エリアデータを取得
		m_data = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalArea_DATA;

		// ワールド数取得
		m_MaxWorldCnt = calcMapCnt();

		// マップリスト
		if(m_MapListItems != null)
		{
			// リストがあればクリアにする
			listClear();
		}
		else
		{
			// 初回生成時はリスト生成
			m_MapListItems = new List<MapListItem>();
		}

		// ショートカットボタンの表示非表示
		m_ShortCutBtn.SetActive(m_MaxWorldCnt > 1);

		GameObject obj1;
		// Counts down so that item i gets world number m_MaxWorldCnt - i; with 3 worlds the items
		// are 3, 2, 1. makeAreaDate gives each item the areas whose _03 equals that number.
		int nmber=m_MaxWorldCnt;
		for(int i=0; i<m_MaxWorldCnt; i++)
		{
			obj1 = NGUITools.AddChild(m_Grid.gameObject, m_MapListItemPrefs);
			m_MapListItems.Add(obj1.GetComponent<MapListItem>());
			m_MapListItems[i].setData(this, nmber, makeAreaDate(nmber));
			nmber--;
		}

		// Only the top item, the highest world, can get a blind cloud. The cloud is added when
		// that world has no windmill for its cloud ID and the ID is not one of the listed
		// exceptions.
		if(!m_MapListItems[0].getWindmillExist(m_OpenCloudID[m_MapListItems[0].CurWolrdID-1]))
		{
			int no = m_OpenCloudID[m_MapListItems[0].CurWolrdID-1];
			if(no != 1 && no!= 82 && no!= 103)
			{
				m_BlindCloud = NGUITools.AddChild(m_MapListItems[0].gameObject, m_BlindCloudPrefs);
			}
		}

		NwDataDungeonNormalArea new_map = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NewOpenArea_DATA;
		// A pending unlock whose area is the top world's cloud ID also gets a cloud, so
		// openCloudAnim in startNewAreaAnim has something to open.
		if(new_map != null && new_map._00 == m_OpenCloudID[m_MapListItems[0].CurWolrdID-1])
		{
			if(m_OpenCloudID[m_MapListItems[0].CurWolrdID-1] != 1)
			{
				m_BlindCloud = NGUITools.AddChild(m_MapListItems[0].gameObject, m_BlindCloudPrefs);
			}
		}


		// The rest position is read a frame after this layout and reset, in WaitGetDefStatus.
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();

		// Centering stays off until WaitGetDefStatus has jumped to the start index, so it does not
		// pull the view while the defaults are read.
		m_Grid.GetComponent<UICenterOnChild>().enabled = false;

		// やりにくいが、もうどうにもならんので妥協。
		StartCoroutine(WaitGetDefStatus());

		// Set before the coroutine finishes, so setCharaPos and setCharaPosEx accept calls from
		// this point on.
		m_IsInit = true;
	}

	/// <summary>
	/// Returns the areas of one world in m_data order; a number matching no area gives an empty
	/// array.
	/// </summary>
	private NwDataDungeonNormalArea[] makeAreaDate(int current)
	{
		List<NwDataDungeonNormalArea> data_list = new List<NwDataDungeonNormalArea>();
		for(int i=0; i<m_data.Length; i++)
		{
			if(m_data[i]._03 == current)
			{
				data_list.Add(m_data[i]);
			}
		}

		return data_list.ToArray();
	}

	private IEnumerator WaitGetDefStatus()
	{
		// Waits one frame so the clip offset and position read below reflect the repositioned
		// grid. setScrollIndex measures every jump from these two values.
		yield return null;

		m_DefOffset = m_ScrollView.panel.clipOffset;
		m_DefScrViewPos = m_ScrollView.transform.localPosition;

		// ID領域の都合で、必ず降順に並んでいる事が前提です
		// マップのインデックス取得
		m_WorldCnt = getNeworMemWorldID();

		setScrollIndex(m_WorldCnt);

		// センタリングスイッチをオンにする
		m_Grid.GetComponent<UICenterOnChild>().enabled = true;
		m_ScrollView.UpdateScrollbars(true);

		// ボタンの切り替え
		switchUDBtn();

		// ドラッグを終了した時に呼ばれるコールバック設定
		m_ScrollView.onDragFinished		+= OnDragFinish;

		// マップの移動が完了した時に呼ばれるコールバック設定
		m_Grid.GetComponent<UICenterOnChild>().onFinished += OnSpringFinish;

		// 移動オブジェを正常な親の配下へ
		m_MapClearance.transform.parent = m_MapListItems[m_WorldCnt].transform;
		// The clearance marker is parented to the current item so it scrolls with it.
		m_MapClearance.transform.localPosition = Vector3.zero;

		// チュートリアル中はイベント選択に進む必要性を演出する
		if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress < 14)
		{
			// Below tutorial step 14 the event and shortcut buttons are hidden, and the guide is
			// started only when TutorialRevProgress is 0.
			if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialRevProgress == 0)
			{
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("QUEST_SELECT_1");
			}
			m_EventBtn.SetActive(false);
			m_ShortCutBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the list index to open on. A pending new area opens at index 0, the highest world.
	/// Without one, the remembered world number becomes an index: 5 worlds and remembered world 2
	/// give 5 - 2 = 3, the item holding world 2. A remembered number of 0, meaning no match, gives
	/// index 0.
	/// </summary>
	private int getNeworMemWorldID()
	{
		int ret = 0;
		int memIdx = getMemWorldID();	// 中断データのマップID
		
		// 新規エリア解放を優先
		NwDataDungeonNormalArea new_map = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NewOpenArea_DATA;
		LHDebug.LogWarning("Map Wait Status Cheack");
		
		if(new_map != null)
		{
			ret = 0;

			// 開放されているエリア数より進んでいるか？
			if(new_map._03 > memIdx)
			{
				IsNewMap = true;
				m_MapListItems[ret].gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
				m_MapListItems[ret].CharaEnable = false;

				GameObject obj = NGUITools.AddChild(gameObject, m_ShortCutAnimPrefs);
				m_ShortCutAnim = obj.GetComponent<Animator>();
				m_ShortCutAnim.speed = 1;
				m_ShortCutAnim.Play("Map_ShortcutCloud", 0, 0.4f);
				m_ShortCutAnim.speed = 0;
				m_BlindFrame.SetActive(true);
			}
		}
		else
		{
			if(memIdx != 0)
			{
				ret = m_MaxWorldCnt - memIdx;
				IsNewMap = false;
			}
			else 
			{
				ret = memIdx;
			}
		}

		return ret;
	}

	/// <summary>
	/// Looks up the remembered area ID (multi or single play, by m_IsMulti) among the IDs in _00
	/// and returns that area's world number from _03, or 0 when none matches.
	/// </summary>
	private int getMemWorldID()
	{
		int ret = 0;
		int memIdx = 1;

		// 初回ロード時はマッチングで一瞬だけ表示しているかもしれないため、クエスト情報から取得する
		if(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_IsMulti)
		{
			memIdx = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MemMultiAreaID;
		}
		else
		{
			memIdx = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MemSingleAreaID;
		}
		
		for(int i=0; i<m_data.Length; i++)
		{
			if(memIdx == m_data[i]._00)
			{
				ret = m_data[i]._03;
				break;
			}
		}

		return ret;
	}

	/// ========================================================
	/// スクロールビューの表示位置設定
	/// ========================================================
	public void setScrollIndex(int idx)
	{
		if(idx < 0)
		{
			idx = 0;
		}

		// Jumps straight to an index. The view moves up by grid_height while the clip offset moves
		// down by the same amount, both measured from the defaults saved in WaitGetDefStatus. With
		// cellHeight 300 and idx 2 this gives 300*2 + 150 = 750. Negative indices act as 0; there
		// is no upper clamp.
		float grid_height = m_Grid.cellHeight * idx + 150f;
		Vector2 offset = m_ScrollView.panel.clipOffset;
		offset.y = m_DefOffset.y - grid_height;
		m_ScrollView.panel.clipOffset = offset;
		Vector3 view_pos = m_ScrollView.transform.localPosition;
		view_pos.y = m_DefScrViewPos.y + grid_height;

		m_ScrollView.transform.localPosition = view_pos;
	}

	/// <summary>
	/// Counts the distinct world numbers in _03; only the dictionary keys matter. Empty data gives
	/// 0.
	/// </summary>
	private int calcMapCnt()
	{
		// ワールド番号を保存する入れ物
		Dictionary<int, int> worldIDList = new Dictionary<int, int>();

		for(int i=0; i<m_data.Length; i++)
		{
			// _03にはワールドＩＤが入ってる
			if(!worldIDList.ContainsKey(m_data[i]._03))
			{
				worldIDList.Add(m_data[i]._03, 0);
			}
		}

		// ワールド数＝入れ物の要素数
		return worldIDList.Count;
	}

	protected void listClear()
	{
		// 移動オブジェを削除対象の配下から外す
		m_MapClearance.transform.parent = transform;
		m_BlindCloud = null;

		// 配下にセットしたカードを外す
		foreach(MapListItem item in m_MapListItems)
		{
			NGUITools.Destroy(item.gameObject);
		}

		// リストをクリアする
		m_MapListItems.Clear();
	}
	
	private void switchUDBtn()
	{
		// Up is hidden at index 0 and down at the last index.
		m_UpBtn.SetActive(m_WorldCnt > 0);
		m_DownBtn.SetActive(m_WorldCnt < m_MaxWorldCnt-1);
	}

	public void clearTutorialGuide()
	{
	}
	
	public void pushUpBtn()
	{
		// Presses are ignored until OnSpringFinish clears the flag after the centering spring
		// ends.
		if(m_IsPushScrBtn)
		{
			return; 
		}
		int prevMapIdx = m_WorldCnt;

		//センターを下げる
		m_WorldCnt--;
		// Clamped at index 0.
		if(m_WorldCnt < 0)
		{
			m_WorldCnt = 0;
		}
		
		// センターオン　対象のアイテム
		GameObject targetItem = m_MapListItems[m_WorldCnt].gameObject;
		m_Grid.GetComponent<UICenterOnChild>().CenterOn(targetItem.transform);

		// キャラクタの非表示
		setCharaPosEx(prevMapIdx);

		// Map taps are blocked while the view springs; OnSpringFinish turns them back on.
		setMapTouchEnable(false);

		// ボタンの切り替え
		switchUDBtn();

		// ボタン押下
		m_IsPushScrBtn = true; 
	}

	public void pushDownBtn()
	{
		if(m_IsPushScrBtn)
		{
			return; 
		}

		int prevMapIdx = m_WorldCnt;

		//センターを上げる
		m_WorldCnt++;
		// Clamped at the last index.
		if(m_WorldCnt > m_MaxWorldCnt-1)
		{
			m_WorldCnt = m_MaxWorldCnt-1;
		}


		// センターオン　対象のアイテム
		GameObject targetItem = m_MapListItems[m_WorldCnt].gameObject;
		m_Grid.GetComponent<UICenterOnChild>().CenterOn(targetItem.transform);

		// キャラクタの非表示
		setCharaPosEx(prevMapIdx);

		setMapTouchEnable(false);

		// ボタンの切り替え
		switchUDBtn();

		// ボタン押下
		m_IsPushScrBtn = true; 
	}

	public void pushShortCut()
	{
		// The shortcut window reports the tapped list index. Both lists count down from
		// m_MaxWorldCnt, so that index matches m_MapListItems. Tapping the current world does
		// nothing; otherwise setCharaPos updates m_WorldCnt before fadeShortCut centers on it.
		SingletonMonoBehaviour<MapShortCut>.Instance.setData(m_MaxWorldCnt, (int idx)=>
		{
			if(m_WorldCnt == idx)
			{
				return;
			}

			setCharaPos(idx);	// キャラを先に移動させる
			
			StartCoroutine(fadeShortCut());
		});

		SingletonMonoBehaviour<QuestfooterControl>.Instance.MenuMode = QuestfooterControl.QuestMenuMode.Non;
	}

	/// ========================================================
	/// Scroll Bar 参照切り替え処理
	/// ========================================================
	public void OnScrollBar()
	{
		// Keeps the value within 0 to 0.99.
		if(m_ScrollBar.value < 0)
		{
			m_ScrollBar.value = 0;
		}
		if(m_ScrollBar.value > 0.99f)	// スクロールバーの比率は0.99に制限されてる
		{
			m_ScrollBar.value = 0.99f;
		}

		// ドラッグ中はスクロールバーの変化を捕まえて強制的にキャーとセンターを動かす
		// centerOnChildより先の処理にないとダメ
		if(UICamera.currentTouch != null)
		{
			// The first change during a touch records where the drag began, for OnDragFinish.
			if(!m_IsDraging)
			{
				m_DragStartPos = UICamera.lastTouchPosition;
				m_IsDraging = true;
			}

			// The touch's total drag is held within plus or minus nextPageThreshold, so one drag
			// can move the centering at most one page.
			if(UICamera.currentTouch.totalDelta.y > m_CenterOnChild.nextPageThreshold)
			{
				UICamera.currentTouch.totalDelta.y = m_CenterOnChild.nextPageThreshold;
			}
			if(UICamera.currentTouch.totalDelta.y < -m_CenterOnChild.nextPageThreshold)
			{
				UICamera.currentTouch.totalDelta.y = -m_CenterOnChild.nextPageThreshold;
			}
		}

		switchUDBtn();
	}

	
	public void OnDragFinish()
	{
		if(m_IsDraging)
		{
			
			// Positive y means the finger ended lower than it started. A drag of at least
			// nextPageThreshold either way moves one world, clamped to the list: with a threshold
			// of 100, a y change of 140 lowers the index by one. Shorter drags re-center on the
			// same item.
			Vector2 lastTouch = m_DragStartPos - UICamera.lastTouchPosition;
			int tmpMapId = m_WorldCnt;
			
			if(lastTouch.y >= m_CenterOnChild.nextPageThreshold)
			{
				//センターを下げる
				m_WorldCnt--;
				if(m_WorldCnt < 0)
				{
					m_WorldCnt = 0;
				}
			}
			if(lastTouch.y <= -m_CenterOnChild.nextPageThreshold)
			{
				//センターを上げる
				m_WorldCnt++;
				if(m_WorldCnt > m_MaxWorldCnt-1)
				{
					m_WorldCnt = m_MaxWorldCnt-1;
				}
			}
			
			// キャラクタの非表示
			setCharaPosEx(tmpMapId);
			
			// センターオン　対象のアイテム modeをマップ用にセットし直す
			m_Grid.GetComponent<UICenterOnChild>().CenterOn(m_MapListItems[m_WorldCnt].transform);

			// Cleared so the next scrollbar change under a touch records a new start point.
			m_IsDraging = false;
		}
	}

	/// <summary>
	/// Called by UICenterOnChild when centering ends; unlocks map taps and the up/down buttons.
	/// </summary>
	public void OnSpringFinish()
	{
		setMapTouchEnable(true);
		m_IsPushScrBtn = false;
	}

	private void setMapTouchEnable(bool flg)
	{
		for(int i=0; i<m_MapListItems.Count; i++)
		{
			m_MapListItems[i].MapTouchEnable = flg;
		}
	}

	/// <summary>
	/// Used by the shortcut path, where m_WorldCnt still holds the old index. It hides the old
	/// item's character, shows the new one (passing whether the index grew), then sets m_WorldCnt
	/// to nextIdx. Ignored before setMapData.
	/// </summary>
	private void setCharaPos(int nextIdx)
	{
		if(!m_IsInit) return;

		int amount = nextIdx - m_WorldCnt;	// 今のマップIdを基準に増減計算して、キャラクタの向きを変える
		if(amount != 0)
		{
			if(m_WorldCnt >= 0)
			{
				m_MapListItems[m_WorldCnt].disableChara();
			}
			m_MapListItems[nextIdx].enableChara(amount > 0);
		}
		m_WorldCnt = nextIdx;

		// 移動オブジェを正常な親の配下へ
		m_MapClearance.transform.parent = m_MapListItems[m_WorldCnt].transform;
		m_MapClearance.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Used after m_WorldCnt has already moved, with prevIdx as the old index. When the indices are
	/// equal no character changes, but the marker is still reparented.
	/// </summary>
	private void setCharaPosEx(int prevIdx)
	{
		if(!m_IsInit) return;

		int amount = m_WorldCnt - prevIdx;	// 今のマップIdを基準に増減計算して、キャラクタの向きを変える
		if(amount != 0)
		{
			if(m_WorldCnt >= 0)
			{
				m_MapListItems[prevIdx].disableChara();
			}
			m_MapListItems[m_WorldCnt].enableChara(amount > 0);
		}


		// 移動オブジェを正常な親の配下へ
		m_MapClearance.transform.parent = m_MapListItems[m_WorldCnt].transform;
		m_MapClearance.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Unlock sequence for the pending area, with the black board covering the screen until it
	/// ends. It dereferences m_NewOpenArea_DATA, so it must run only while an area is pending. It
	/// clears that data at the end, so the sequence does not repeat.
	/// </summary>
	public IEnumerator startNewAreaAnim()
	{
		m_BlackBoard.SetActive(true);

		if(IsNewMap)
		{
			TweenData data = new TweenData(gameObject, TweenType.EaseOutQuad, 0.5f, 
				(float val)=>
				{
					// Scale is 0.7 + 0.3*val, so val 0 matches the 0.7 set in getNeworMemWorldID
					// and val 1 gives full size.
					float scale = 0.7f + val * 0.3f;
					m_MapListItems[m_WorldCnt].gameObject.transform.localScale = new Vector3(scale, scale, 1f);
				}
			);

			yield return new WaitForSeconds(0.1f);
			m_ShortCutAnim.speed = 1;

			bool end_flg = false;
			data.Play(
				(TweenData d)=>
				{
					end_flg = true;
				}
			);
			m_BlindFrame.GetComponent<TweenAlpha>().enabled = true;

			// Waits for the tween's completion callback.
			while(!end_flg)
			{
				yield return null;
			}
			m_BlindFrame.SetActive(false);
			m_BlindFrame.GetComponent<TweenAlpha>().enabled = false;
			NGUITools.Destroy(m_ShortCutAnim.gameObject);

			m_MapClearance.transform.SetLocalScaleX(1);
			m_MapClearance.transform.SetLocalScaleY(1);
			m_MapClearance.transform.SetLocalScaleZ(1);

			yield return new WaitForSeconds(0.3f);

			// 新規エリアを解放した際のチュートリアル
			if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress < 14)
			{
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("QUEST_SELECT_1");
			}
		}
		
		// The cloud opens only when the pending area is the top world's cloud ID.
		if(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NewOpenArea_DATA._00 == m_OpenCloudID[m_MapListItems[0].CurWolrdID-1])
		{
			yield return StartCoroutine(openCloudAnim());
		}


		// Area 1 skips the item's own unlock animation.
		if(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NewOpenArea_DATA._00 != 1)	// トレーニングエリアは除外
		{
			yield return StartCoroutine(NewAreaData.startNewAreaAnim());
		}

		// もう要らないので捨てる 
		NewAreaData = null;
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NewOpenArea_DATA = null;

		m_MapListItems[m_WorldCnt].CharaEnable = true;
		SingletonMonoBehaviour<QuestfooterControl>.Instance.setFooterEnable(false); // ボタン制御
		m_BlackBoard.SetActive(false);
		IsTouchLock = false;
		IsNewMap = false;
	}

	/// <summary>
	/// The open animation runs at double speed and destroys the cloud when done, while this
	/// coroutine waits a fixed 2 seconds regardless.
	/// </summary>
	private IEnumerator openCloudAnim()
	{
		// チュートリアルのエリアは最初から雲が開いてる
		if(m_BlindCloud == null)
		{
			yield break;
		}

		Animator anim = m_BlindCloud.GetComponent<Animator>();
		StartCoroutine(PlayCloud(anim, "Map_BlindCloud_Open", 
			() =>
			{
				NGUITools.Destroy(m_BlindCloud);
			},2));

		yield return new WaitForSeconds(2f);
	}

	/// <summary>
	/// Buttons stay disabled for the whole sequence. Recentering happens only once the screen is
	/// fully white. The shortcut animation pauses for 0.7 seconds under the white before the fade
	/// back in, and it destroys itself when it reaches its end.
	/// </summary>
	private IEnumerator fadeShortCut()
	{
		bool fade_end = false;

		setBtnEnable(false);
		GameObject obj = NGUITools.AddChild(gameObject, m_ShortCutAnimPrefs);
		Animator animator = obj.GetComponent<Animator>();
		StartCoroutine(PlayAdditive(animator, 
			() =>
			{
				NGUITools.Destroy(animator.gameObject);
			},0));

		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, m_ShortCutSound);

		SingletonMonoBehaviour<TransitionManager>.Instance.FadeWhiteOut(0.3f, 
			() =>
			{
				fade_end = true;
			}
		);

		while(!fade_end)
		{
			yield return null;
		}

		// センターオン　対象のアイテム
		GameObject targetItem = m_MapListItems[m_WorldCnt].gameObject;
		m_Grid.GetComponent<UICenterOnChild>().CenterOn(targetItem.transform);

		// ボタンの切り替え
		switchUDBtn();

		animator.speed = 0;
		yield return new WaitForSeconds(0.7f);

		animator.speed = 1;
		fade_end = false;

		SingletonMonoBehaviour<TransitionManager>.Instance.FadeWhiteIn(0.3f, 
			() =>
			{
				fade_end = true;
			}
		);

		while(!fade_end)
		{
			yield return null;
		}
		setBtnEnable(true);
	}

	private void setBtnEnable(bool val)
	{
		m_EventBtn.GetComponent<UIButton>().enabled	= val;
		m_ShortCutBtn.GetComponent<UIButton>().enabled	= val;
	}


	#region 風車オブジェ参照
	/// <summary>
	/// Spawns the windmill object for the current world and starts its loop. The flag lets OnEnable
	/// restart the loop, and the blind cloud panel returns from where setMapCloudEscape parked it.
	/// </summary>
	public void startFlyingObj()
	{
		setFlyingObj();
		StartCoroutine(playFlyingObj());
		m_FlyingObjStart = true;

		// 目隠し雲オープンクリアランス
		m_BlindCloudPanel.transform.SetLocalPosX(0);

	}

	/// <summary>
	/// In one pass with an object, it shows the object until both animators have played through,
	/// then hides it; without one, it waits 5.1 seconds. After m_FlyingReloadTime it re-creates the
	/// object for the world current at that moment and starts a new pass, so the loop runs until
	/// this object is disabled.
	/// </summary>
	private IEnumerator playFlyingObj()
	{
		if(m_FlyingObj != null)
		{
			m_FlyingObj.SetActive(true);

			while(m_FlyingAnim1.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
			{
				yield return null;
			}

			while(m_FlyingAnim2.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
			{
				yield return null;
			}
			m_FlyingObj.SetActive(false);
		}
		else
		{
			yield return new WaitForSeconds(5.1f);
		}

		yield return new WaitForSeconds(m_FlyingReloadTime);
		setFlyingObj();
		StartCoroutine(playFlyingObj());
	}

	private void setFlyingObj()
	{
		if(m_FlyingObj != null)
		{
			NGUITools.Destroy(m_FlyingObj.gameObject);
		}

		// The prefab is chosen by the current world number minus one. A missing or null entry
		// leaves all three references null, which sends playFlyingObj to its timed wait.
		if(m_FlyingObjPrefs.Length > (m_MapListItems[m_WorldCnt].CurWolrdID-1) && m_FlyingObjPrefs[m_MapListItems[m_WorldCnt].CurWolrdID-1] != null)
		{
			m_FlyingObj = NGUITools.AddChild(gameObject, m_FlyingObjPrefs[m_MapListItems[m_WorldCnt].CurWolrdID-1]);
			MapFlyingItem mfi = m_FlyingObj.GetComponent<MapFlyingItem>();
			m_FlyingAnim1 = mfi.FlyingAnimator1;
			m_FlyingAnim2 = mfi.FlyingAnimator2;
		}
		else
		{
			m_FlyingObj		= null;
			m_FlyingAnim1	= null;
			m_FlyingAnim2	= null;
		}
	}
	#endregion


	/// <summary>
	/// アニメーション再生コルーチン
	/// </summary>
	/// <param name="animator">再生Animatorを指定</param>
	/// <param name="pathName">再生アニメーションを指定，レイヤー情報のないstateは"モデル名.State名"</param>
	/// <param name="endEvent">ループしないアニメーションの終了時に実行するイベントを指定</param>
	/// <param name="layer">レイヤー指定</param>
	/// <param name="normalizedTime">再生位置</param>
	public IEnumerator Play(Animator animator, string pathName, System.Action endEvent, int anim_spd=1, int layer=0, float normalizedTime=0)
	{
		var prevState = animator.GetCurrentAnimatorStateInfo(layer);

		animator.Play(pathName, layer, normalizedTime);
		// Held at speed 0 until the state change takes effect, so the normalizedTime check reads
		// the new state. It then runs at anim_spd and calls endEvent once normalizedTime reaches
		// 1.
		animator.speed = 0;

		while (prevState.nameHash == animator.GetCurrentAnimatorStateInfo(layer).nameHash)
		{
			yield return null;
		}

		animator.speed = anim_spd;

		while (animator.GetCurrentAnimatorStateInfo(layer).normalizedTime < 1f)
		{
			yield return null;
		}

		endEvent();
	}

	/// <summary>
	/// アニメーション再生コルーチン
	/// </summary>
	/// <param name="animator">再生Animatorを指定</param>
	/// <param name="pathName">再生アニメーションを指定，レイヤー情報のないstateは"モデル名.State名"</param>
	/// <param name="endEvent">ループしないアニメーションの終了時に実行するイベントを指定</param>
	/// <param name="layer">レイヤー指定</param>
	/// <param name="normalizedTime">再生位置</param>
	public IEnumerator PlayCloud(Animator animator, string pathName, System.Action endEvent, int anim_spd, int layer=0, float normalizedTime=0)
	{
		// Same as Play, except the animator is not held at speed 0 while the state change takes
		// effect.
		var prevState = animator.GetCurrentAnimatorStateInfo(layer);

		animator.Play(pathName, layer, normalizedTime);

		while (prevState.nameHash == animator.GetCurrentAnimatorStateInfo(layer).nameHash)
		{
			yield return null;
		}

		animator.speed = anim_spd;

		while (animator.GetCurrentAnimatorStateInfo(layer).normalizedTime < 1f)
		{
			yield return null;
		}

		endEvent();
	}


	public IEnumerator PlayAdditive(Animator animator, System.Action endEvent, int layer=0, float normalizedTime=0)
	{

		// Starts no state: it waits for whatever state is current to reach its end, then calls
		// endEvent if one was given.
		while (animator.GetCurrentAnimatorStateInfo(layer).normalizedTime < 1f)
		{
			yield return null;
		}

		if(endEvent != null)
		{
			endEvent();
		}
	}

	/// <summary>
	/// Moves the marker and the cloud panel out to x 10000; OnEnable and startFlyingObj move them
	/// back to 0.
	/// </summary>
	public void setMapCloudEscape()
	{
		// 移動オブジェを正常な親の配下へ
		m_MapClearance.transform.SetLocalPosX(10000);

		// 目隠し雲オープンクリアランス
		m_BlindCloudPanel.transform.SetLocalPosX(10000);
	}
}
