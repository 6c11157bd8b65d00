/*
 * Builds the map for one world and moves a walking character across it. setData sorts the world's
 * area records by _04 and creates one area object per distinct _04 value, using the master layout
 * for positions and route points. It then places the character at the last-challenged area.
 * StartWalkAnim is a coroutine that walks the character point by point along master route
 * positions between areas, using charaWalk tweens. m_WalkTargetIdx, m_WalkTargetSubIdx,
 * m_TargetIdx, m_IsUp and IsWalk hold the walk state shared by these methods; OnDisable and
 * disableChara use it to snap an interrupted walk to its destination. setData must run before any
 * other member, because the lists and the character only exist after it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapListItem : MonoBehaviour
{
	/// <summary>
	/// Callback passed to StartWalkAnim; it is invoked when the walk finishes, or at once if the
	/// target is already the current area.
	/// </summary>
	public delegate void WalkAnimEndDel();
	
	[SerializeField]
	private GameObject m_AreaObjPrefs;			// エリアオブジェクト
	/// <summary>
	/// Filled by setData in master area order, so index i here matches m_master[i].
	/// </summary>
	private List<MapAreaObj> m_AreaObj;			// エリア内オブジェクト

	[SerializeField]
	private GameObject m_RootObj;				// アイコン表示位置

	[SerializeField]
	private GameObject m_CharaPrefs;			// プレイヤーPrefs
	private WalkChara m_Chara;					// プレイヤーキャラ

	[SerializeField]
	private UI2DSprite m_BG;					// 背景
	private UnityEngine.Sprite m_BGSp;				// 背景画像
	private List<NwDataDungeonNormalArea> m_data;			// ダンジョン情報
	private List<MapCreateMaster.AreaData> m_master;		// マスター情報


	[SerializeField]
	private float m_WalkWaitTime;

	/// <summary>
	/// Index into m_AreaObj of the area the character is parented to. During a walk it runs ahead
	/// of m_TargetIdx, and it is set back to the target at the end.
	/// </summary>
	private int m_WalkTargetIdx;					// 現在位置インデックス
	/// <summary>
	/// Index into the current area's m_RoutePos for the point being walked to next.
	/// </summary>
	private int m_WalkTargetSubIdx;					// 現在位置サブインデックス
	private int m_TargetIdx;						// 目的位置インデックス

	private bool m_IsUp;							// 登るフラグ

	public bool IsWalk{ get; private set; }			// Walkアニメーション中フラグ

	private int m_CurrentWorld;						// 現在のワールドID

	private MapAreaObj m_NewArea;					// もし新規エリアだったら

	private MapManager m_Parent;					// 親オブジェクト

	[SerializeField]
	private BoxCollider m_Col;						// エリア移動操作用当たり判定
	[SerializeField]
	private float m_AddSize;						// 周辺判定含めたい場合の追加用

	[SerializeField]
	private Vector3 m_ZeroPos;						// 位置調整用


	// ギミックエリア用風車リスト
	[SerializeField]
	private List<GameObject> m_EnableWindObj;

	/// <summary>
	/// タッチ有効無効設定
	/// </summary>
	public bool MapTouchEnable{
		// Setter only, and it depends on m_AreaObj, so it fails if used before setData has run.
		set{
			// コライダー無効化
			m_Col.enabled = value;
			for( int i = 0; i < m_AreaObj.Count; i++ )
			{
				m_AreaObj[i].IsTouchColEnable = value;
			}
		}
	}


	public int CurWolrdID{
		get{ return m_CurrentWorld; }
	}

	public Sprite GetBgSprite{
		get{ return m_BGSp; }
	}
	public bool IsParentTouch{
		get{ return m_Parent.IsTouchLock; }
	}
	public bool IsParentScrBtn{
		get{ return m_Parent.IsPushScrBtn; }
	}

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
		if(IsWalk){
		}
	}

	/// <summary>
	/// 無効になったら止まる
	/// </summary>
	void OnDisable()
	{
		// An interrupted walk is finished instantly: tweens stop, the character is reparented to
		// the destination area at m_ZeroPos, and the walk animation stops. Clearing IsWalk first
		// makes a second call do nothing.
		if( IsWalk )
		{
			IsWalk = false;
			if( dataX != null )
				dataX.Stop();
			if( dataY != null )
				dataY.Stop();
			m_WalkTargetIdx = m_TargetIdx;
			m_WalkTargetSubIdx = m_IsUp? 0 : (m_master[m_WalkTargetIdx].m_RoutePos.Count-1);
			m_Chara.gameObject.transform.parent = m_AreaObj[m_WalkTargetIdx].transform;
			m_Chara.gameObject.transform.localPosition = m_ZeroPos;
			m_Chara.stopWalkAnim(true);
		}
	}

	/// <summary>
	/// セットデータ関数
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="worldId">World identifier.</param>
	public void setData(MapManager parent, int worldId, NwDataDungeonNormalArea[] data){
		m_Parent = parent;
		m_CurrentWorld = worldId;
		// Copied into a list so the sort below does not reorder the caller's array.
		m_data = new List<NwDataDungeonNormalArea>(data);
		m_NewArea = null;

		// ソート
		m_data.Sort(CompareBy_SubID);

		// 1ワールド内のエリア総数
		int arCnt = getAreaCnt();

		// 背景作成
		if( NetworkManager.Instance.Config.IsAvailableAB ){
			// The background comes either from an asset bundle or from a Resources path with the
			// world ID padded to three digits, for example world 7 gives "Map/MAP007".
			m_BGSp = AssetBundleHelper.Instance.LoadMainMenuMap (worldId);
		} else {
			m_BGSp = ResourceManager.LoadSprite( string.Format("Map/{0}", "MAP" + worldId.ToString("000")));
		}
		m_BG.nextSprite = m_BGSp;

		// マスター情報
		m_master = DataLoader.GetMasterData<MapCreateMaster>().Maps[worldId-1].m_Areas;
		m_AreaObj = new List<MapAreaObj>();

		// エリアオブジェクト作成
		GameObject tmpObj;
		NwDataDungeonNormalArea[] nData;
		// Area i takes the records whose _04 equals i+1, so this lines up only when the _04 values
		// run 1, 2, 3… with no gaps.
		for( int i = 0; i < arCnt; i++ )
		{
			nData = getAreaDatas(i+1);
			// 風車ギミック持ち
			if( m_master[i].m_WindmillID != 0 )
			{
				// 形態（未クリア
				if( getExistNoClear(nData) )
				{
					// m_WindmillID is 1-based into m_EnableWindObj; ID 0 means no windmill.
					tmpObj = NGUITools.AddChild( this.gameObject, m_EnableWindObj[m_master[i].m_WindmillID-1] );
				}
				// 形態（クリア済み
				else
				{
					tmpObj = NGUITools.AddChild( this.gameObject, m_AreaObjPrefs );
				}
			}
			// 通常の形態
			else
			{
				tmpObj = NGUITools.AddChild( this.gameObject, m_AreaObjPrefs );
			}

			m_AreaObj.Add( tmpObj.GetComponent<MapAreaObj>() );
			m_AreaObj[i].setData( this, nData );
			m_AreaObj[i].transform.localPosition = (Vector3)m_master[i].m_AreaPos;

			// 新規データ検索
			if( SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NewOpenArea_DATA != null )
			{
				// When more than one area matches, the last one found becomes m_NewArea.
				if( isNewArea( nData ) )
				{
					m_NewArea = m_AreaObj[i];
					m_Parent.NewAreaData = this;
				}
			}
		}
		
		// ルート設定
		for( int i = 0; i < m_AreaObj.Count; i++ )
		{
			for( int n = 0; n < m_master[i].m_RoutePos.Count; n++ )
			{
				// Each route point gets a hidden marker under its area, positioned in that area's
				// local space.
				tmpObj = NGUITools.AddChild( m_AreaObj[i].gameObject, m_RootObj );
				tmpObj.transform.localPosition = (Vector3)m_master[i].m_RoutePos[n];
				tmpObj.SetActive(false);

				// 新規ルート設定
				if( m_NewArea != null && m_NewArea == m_AreaObj[i] )
				{
					LHDebug.LogWarning ("New Area Name:" + SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NewOpenArea_DATA._06);
					m_NewArea.setRootObjInstance(tmpObj);
				}
			}
		}

		// キャラを最終挑戦中エリアに配置
		m_WalkTargetIdx = Mathf.Max(0, getMemSelSubID()-1);
		// 最終挑戦しているワールドが異なる場合はスタート地点
		if( m_CurrentWorld != getMemWorldID() )
		{
			m_WalkTargetIdx = 0;
		}

		// プレイヤーキャラクタ作成
		GameObject obj = NGUITools.AddChild( m_AreaObj[m_WalkTargetIdx].gameObject, m_CharaPrefs);
		m_Chara = obj.GetComponent<WalkChara>();
		m_Chara.transform.localPosition = m_ZeroPos;
		m_Chara.Init(true);
	}

	/// <summary>
	/// プレイヤーキャラクタ表示設定
	/// </summary>
	/// <value><c>true</c> if shown; otherwise, <c>false</c>.</value>
	public bool CharaEnable{
		get{ return m_Chara.gameObject.activeSelf; }
		set{ m_Chara.gameObject.SetActive( value ); }
	}

	/// <summary>
	/// キャラクタを表示し、端のエリアに配置
	/// </summary>
	/// <param name="isUp">If set to <c>true</c> is up.</param>
	public void enableChara( bool isUp )
	{
		m_Chara.gameObject.SetActive(true);
		
		// エリア番号系設定
		m_WalkTargetIdx = isUp? m_AreaObj.Count-1 : 0;
		
		// Only the area index is reset here; m_WalkTargetSubIdx keeps whatever value it had.
		m_Chara.transform.parent = m_AreaObj[m_WalkTargetIdx].transform;
		m_Chara.transform.localPosition = m_ZeroPos;
	}

	/// <summary>
	/// 見えてないところでの操作中止を伴う不可視化
	/// </summary>
	public void disableChara()
	{
		if( IsWalk )
		{
			// Stopping the coroutines and tweens before the manual OnDisable prevents a running
			// StartWalkAnim from moving the character again after it has been snapped.
			StopAllCoroutines();
			dataX.Stop();
			dataY.Stop();
			// アクティブと非アクティブの瞬間とOnDisableが反映される瞬間が異なるため、
			// 一度非アクティブになった瞬間に反映させる
			OnDisable();
		}
		m_Chara.gameObject.SetActive(false);
	}

	public IEnumerator startNewAreaAnim()
	{
		// Depends on m_NewArea, which setData assigns only when a new-area record matched, so this
		// throws otherwise.
		yield return StartCoroutine(m_NewArea.playAnim());
	}

	/// <summary>
	/// 最終挑戦中エリア取得
	/// </summary>
	/// <returns>The mem sel sub I.</returns>
	private int getMemSelSubID()
	{
		// Both branches take the remembered stage ID and find that stage's _01. They then find the
		// area record whose _00 equals it and return that record's _04. If either lookup fails,
		// the result stays 0.
		bool isMulti = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_IsMulti;

		int selAreaNumber = 0;

		if( isMulti )
		{
			// マルチの場合はエリア情報へ変換
			NwDataMultiStageInfo selStageIfo = new NwDataMultiStageInfo();
			NwDataMultiStageInfo[] mStages = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiStage_DATA;
			int selMultiStageID = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MemMultiStageMasterID;
			for( int i = 0; i < mStages.Length; i++ )
			{
				if( mStages[i]._00 == selMultiStageID )
				{
					selStageIfo = mStages[i];
					break;
				}
			}
			
			NwDataMultiAreaInfo[] aInfos = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiArea_DATA;
			for( int i = 0; i < aInfos.Length; i++ )
			{
				if( aInfos[i]._00 == selStageIfo._01 )
				{
					selAreaNumber = aInfos[i]._04;
					break;
				}
			}
		}
		else
		{
			// シングルの場合はエリア情報へ変換
			NwDataDungeonNormalStage selStageIfo = new NwDataDungeonNormalStage();
			NwDataDungeonNormalStage[] sStage = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_DATA;
			int selSingleStageID = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MemSingleStageMasterID;
			for( int i = 0; i < sStage.Length; i++ )
			{
				if( sStage[i]._00 == selSingleStageID )
				{
					selStageIfo = sStage[i];
					break;
				}
			}
			
			NwDataDungeonNormalArea[] aInfos = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalArea_DATA;
			for( int i = 0; i < aInfos.Length; i++ )
			{
				if( aInfos[i]._00 == selStageIfo._01 )
				{
					selAreaNumber = aInfos[i]._04;
					break;
				}
			}
		}
		return selAreaNumber;
	}

	/// <summary>
	/// エリア数取得
	/// </summary>
	/// <returns>The area c nt.</returns>
	private int getAreaCnt()
	{
		// Counts distinct _04 values; the stored index is never read. For example, _04 values
		// 1,1,2,3 give 3.
		Dictionary<int,int> tmpDic = new Dictionary<int, int>();

		for( int i = 0; i < m_data.Count; i++ )
		{
			if( !tmpDic.ContainsKey(m_data[i]._04) )
				tmpDic.Add( m_data[i]._04, i );
		}
		return tmpDic.Count;
	}

	/// <summary>
	/// エリアデータ抽出
	/// </summary>
	/// <returns>The area datas.</returns>
	/// <param name="current">Current.</param>
	private NwDataDungeonNormalArea[] getAreaDatas( int current )
	{
		List<NwDataDungeonNormalArea> tmpList = new List<NwDataDungeonNormalArea>();

		for( int i = 0; i < m_data.Count; i++ )
		{
			// Linear scan over the sorted list, so the order within one _04 group comes from the
			// sort.
			if( current == m_data[i]._04 )
				tmpList.Add( m_data[i] );
		}

		return tmpList.ToArray();
	}
	/// <summary>
	/// 未クリアなエリアの有無
	/// </summary>
	/// <returns><c>true</c>, if bit cleared was geted, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	private bool getExistNoClear( NwDataDungeonNormalArea[] data ){
		// 特殊な処理
		for( int i = 0; i < data.Length; i++ )
		{
			// 未クリアがあるか、未クリアがあった場合、特殊処理でないか
			// 特殊処理ならTrue

			if( data[i]._05 == 1 )
			{
				if( data[i]._00 == 55 )
				{
					return getArea55OnlyFunc( data[i] );
				}
				else if( data[i]._01 == 0 )
				{
					return false;
				}
			}
		}
		return true;
	}

	private bool getArea55OnlyFunc( NwDataDungeonNormalArea data )
	{
		NwDataDungeonNormalStage[] tmpData = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_DATA;
		for( int i = 0; i < tmpData.Length; i++ )
		{
			// Looks for the stage whose _01 is this area's _00 and whose _00 is 238. The result is
			// true only if that stage has _05 == 1, and false if there is no such stage.
			if( tmpData[i]._01 == data._00 && tmpData[i]._00 == 238 )
			{
				return tmpData[i]._05 == 1;
			}
		}
		return false;
	}


	/// <summary>
	/// 新規エリアの検索
	/// </summary>
	/// <returns><c>true</c>, if new area was ised, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	private bool isNewArea( NwDataDungeonNormalArea[] data ){
		for( int i = 0; i < data.Length; i++ )
		{
			// Compares record _00 with the _00 of m_NewOpenArea_DATA; setData calls this only when
			// that data is non-null.
			if( data[i]._00 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NewOpenArea_DATA._00 )
				return true;
		}

		return false;
	}
	
	/// <summary>
	/// 最終挑戦中のワールドID
	/// </summary>
	/// <returns>The mem world I.</returns>
	private int getMemWorldID(){
		int areaID = 0;
		for( int i = 0; i < m_data.Count; i++ )
		{
			// Returns the _03 of the record matching m_SelectArea within this world's data; 0
			// means no match, which setData treats as a different world.
			if( SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea == m_data[i]._00 )
			{
				areaID = m_data[i]._03;
				break;
			}
		}
		
		return areaID;
	}

	/// <summary>
	/// 並び替え比較
	/// </summary>
	/// <returns>The by_ sub I.</returns>
	/// <param name="a">First area.</param>
	/// <param name="b">Second area.</param>
	public int CompareBy_SubID( NwDataDungeonNormalArea a, NwDataDungeonNormalArea b )
	{
		// Sorts ascending by _04. List.Sort is not stable, so records with equal _04 keep no
		// guaranteed relative order.
		return a._04 - b._04;
	}



	// 歩きアニメーション
	public IEnumerator StartWalkAnim( int targetIdx, WalkAnimEndDel del = null ){

		// Tutorial progress below 19 clears the tutorial guide whenever a walk is requested.
		if( SingletonMonoBehaviour<QuestfooterControl>.Instance.TutorialNum < 19 )
		{
			m_Parent.clearTutorialGuide();
		}

		if( targetIdx == m_WalkTargetIdx )
		{
			if( del != null )
				del();
			yield break;
		}
		// Example: at index 1 with target 3, diff is 2 and isUp is true. The character walks area
		// 2's route from point 1 to its end, then area 3's route, and stops at index 3. Walking
		// down from 3 to 1 instead walks area 3's route backward, then area 2's route.
		int diff = targetIdx - m_WalkTargetIdx;
		bool isUp = diff > 0;
		m_IsUp = isUp;
		m_TargetIdx = targetIdx;

		diff = Mathf.Abs(diff);
		IsWalk = true;

		// An area's route leads up into that area. Going up therefore starts on the next area's
		// route, while going down starts on the current area's route walked in reverse.
		m_WalkTargetIdx = isUp? m_WalkTargetIdx + 1 : m_WalkTargetIdx;
		// Point 0 (going up) or the last point (going down) is skipped, presumably because the
		// character already stands near it.
		m_WalkTargetSubIdx = isUp? 1 : m_master[m_WalkTargetIdx].m_RoutePos.Count-2;

		m_Chara.gameObject.transform.parent = m_AreaObj[m_WalkTargetIdx].transform;

		// 左を向くかどうか
		bool isLeft = animVectorControll(isUp);
		m_Chara.playWalkAnim(isLeft);


		while(true){
			// ※ここまで来たらループを抜ける
			while(switchChangeFlag(isUp)){
				// Each step tweens to one route point and waits until it arrives; switchChangeFlag
				// ends the loop once the index runs past either end of the route.
				yield return StartCoroutine(charaWalk());

				if(isUp)
					m_WalkTargetSubIdx++;
				else
					m_WalkTargetSubIdx--;

			}


			// エリア番号系設定
			if( !isUp ){
				m_WalkTargetIdx--;
				// Going down, the character is reparented to the lower area as soon as it leaves a
				// route, so its local position stays in the frame of the next route.
				m_Chara.gameObject.transform.parent = m_AreaObj[m_WalkTargetIdx].transform;
			}else{
				m_WalkTargetIdx++;
			}


			diff--;
			if(diff <= 0 ) break;

			// The same set-up as before the loop, repeated for each further area crossed while
			// diff is still positive.
			m_WalkTargetSubIdx = isUp? 1 : m_master[m_WalkTargetIdx].m_RoutePos.Count-2;
			m_Chara.gameObject.transform.parent = m_AreaObj[m_WalkTargetIdx].transform;
			isLeft = animVectorControll(isUp);
			m_Chara.playWalkAnim(isLeft);
		}
		m_WalkTargetIdx = targetIdx;
		m_Chara.stopWalkAnim(isLeft);


		IsWalk = false;

		if( del != null )
			del();
	}

	/// <summary>
	/// 範囲の切り替え検知
	/// </summary>
	/// <returns><c>true</c>, if change flag was switched, <c>false</c> otherwise.</returns>
	/// <param name="isUp">If set to <c>true</c> is up.</param>
	private bool switchChangeFlag( bool isUp ){
		bool ret = false;

		if(isUp){
			// Going up, the walk continues while the sub index is below the point count. Going
			// down, it continues while the index is at least 0.
			ret = m_master[m_WalkTargetIdx].m_RoutePos.Count > m_WalkTargetSubIdx;
		}else{
			ret = m_WalkTargetSubIdx >= 0;
		}

		return ret;
	}

	/// <summary>
	/// 歩く向きを決定
	/// </summary>
	/// <returns><c>true</c>, if vector controll was animed, <c>false</c> otherwise.</returns>
	/// <param name="isUp">If set to <c>true</c> is up.</param>
	private bool animVectorControll( bool isUp ){
		// Compares against the destination area when going up, or the area below when going down,
		// clamped to 0. The result is true when the character's world x is right of that area's x,
		// so the area lies to its left.
		int idx = isUp? m_WalkTargetIdx : m_WalkTargetIdx-1;
		if(idx < 0)
			idx = 0;
		Vector3 areaCent = m_AreaObj[idx].gameObject.transform.position;
		float diff = m_Chara.gameObject.transform.position.x - areaCent.x;
		bool retBoll = diff > 0f;

		return retBoll;
	}


	TweenData dataX;
	TweenData dataY;
	
	
	/// <summary>
	/// エリア内を動くキャラクタ
	/// </summary>
	/// <returns>The walk.</returns>
	private IEnumerator charaWalk(){
		
		TweenType set_type = TweenType.LinearIn;
		// The first and last route points get sine easing in a direction-dependent variant; middle
		// points are linear.
		if( m_WalkTargetSubIdx == 0 )
			set_type = m_IsUp? TweenType.SinInverted : TweenType.SinOut;
		else if( m_WalkTargetSubIdx == (m_master[m_WalkTargetIdx].m_RoutePos.Count-1) )
			set_type = m_IsUp? TweenType.SinOut : TweenType.SinInverted;

		// X and Y are tweened separately with the same easing and duration from the current local
		// position, so they finish together.
		dataX = new TweenData( m_Chara.gameObject,
		                         set_type,
		                         m_WalkWaitTime,
		                         m_Chara.gameObject.transform.localPosition.x,
		                         m_master[m_WalkTargetIdx].m_RoutePos[m_WalkTargetSubIdx].x,
		                         (val) => {
			Vector3 pos = m_Chara.gameObject.transform.localPosition;
			pos.x = val;
			m_Chara.gameObject.transform.localPosition = pos;
		} );
		
		dataY = new TweenData( m_Chara.gameObject,
		                         set_type,
		                         m_WalkWaitTime,
		                         m_Chara.gameObject.transform.localPosition.y,
		                         m_master[m_WalkTargetIdx].m_RoutePos[m_WalkTargetSubIdx].y,
		                         (val) => {
			Vector3 pos = m_Chara.gameObject.transform.localPosition;
			pos.y = val;
			m_Chara.gameObject.transform.localPosition = pos;
		} );

		bool flg = false;
		dataX.Play(null);
		// Completion is taken from the Y tween only, which works because both tweens share the
		// same duration.
		dataY.Play((TweenData tw)=>{
			flg = true;
			});
		
		while( !flg )
			yield return null;
	}
	
	/// <summary>
	/// 解放済みエリアか判別
	/// </summary>
	public bool getWindmillExist( int id ){
		// True if any record of this world has _00 equal to id.
		for( int i = 0; i < m_data.Count; i++ )
		{
			if( m_data[i]._00 == id )
				return true;
		}
		return false;
	}

	public MapAreaObj getAreaData( int idx )
	{
		// idx is an area index in master order, as used by m_WalkTargetIdx.
		return m_AreaObj[idx];
	}
}
