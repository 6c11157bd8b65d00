/*
 * Tracks which rows of a virtualized NGUI scroll list are in view and reports them through
 * callbacks. Start records the panel's default clip offset and position. Scroll bar changes then
 * turn the clip offset into a top row index, and the set callback receives the range from top to
 * top plus LineMax. Reaching the last row while DataAllMax shows more data adds a loading row, and
 * the drag-finish handler then fires the max callback once. IsUpdateCall blocks repeats until
 * destroyLoadingObj clears it.
 */
using UnityEngine;

public class EXScrollView : MonoBehaviour
{
	/// <summary>
	/// Receives the first visible row and the row just past the visible range.
	/// </summary>
	public delegate void SetScrListDel( int top, int end );
	private SetScrListDel m_cbSetDel = null;
	private SetScrListDel m_cbMaxDel = null;

	private UIPanel m_ScrViewPanel = null;
	private Vector3 m_DefScrViewPos = Vector3.zero;
	private Vector2 m_DefOffset = Vector2.zero;
	private Vector2 m_OneLineSize = Vector2.zero;

	public UIScrollView		m_ScrollView = null;
	public UIGrid			m_ScrollGrid = null;
	public SubMenuBase		m_SubMenu = null;

	[SerializeField]
	GameObject		m_TopAncher = null;
	[SerializeField]
	GameObject		m_EndAncher = null;

	[SerializeField]
	int				m_CurTopIdx = 0;					// このフレームで表示されてる先頭のインデックス
	[SerializeField]
	int				m_LineMax = 3;						// 1フレームに何行表示させるか？

	[SerializeField]
	int				m_AllLineMax = 0;					// この要素の最大行数
	[SerializeField]
	GameObject		m_LoadingObjPrefs = null;

	GameObject		m_LoadingObj = null;

	/*プロパティ***************************************************************/
	public int CurTopIndex {
		get { return m_CurTopIdx; }
	}

	public int EndIndex {
		// Exclusive end of the visible range; it can exceed AllLineMax.
		get { return m_CurTopIdx + m_LineMax; }
	}

	public int LineMax {
		get { return m_LineMax; }
	}

	public int AllLineMax {
		get { return m_AllLineMax; }
		set {
			// Moving the end anchor keeps it on the new last row.
			m_AllLineMax = value;
			setAncherPoint();
		}
	}

	public int DataAllMax {
		get; set;
	}

	public bool IsLoadingLine {
		get; private set;
	}

	public bool IsScrollEnd {
		get; private set;
	}

	public bool IsUpdateCall {
		get; set;
	}

	public bool IsSpringMove {
		get; private set;
	}
	/*************************************************************end*prop*/

	/*イベント*****************************************************/
	protected void Awake()
	{
	}
	protected void Start()
	{
		// Must run before Reset, updateScroll or recalcUpdateCurIdxPos, which all read
		// m_ScrViewPanel and m_DefOffset.
		m_ScrViewPanel		= m_ScrollView.panel;
		m_DefOffset			= m_ScrViewPanel.clipOffset;
		m_DefScrViewPos		= m_ScrViewPanel.transform.localPosition;

		m_CurTopIdx			= 0;

		m_ScrollView.onDragFinished = cbDragFinish;

		if ( null != m_ScrollView.verticalScrollBar )
		{
			EventDelegate.Add( m_ScrollView.verticalScrollBar.onChange, cbScrollValueChanged );		//　スクロールでイベント変更
		}
	}
	/*************************************************************end*Event*/

	/*ダイレクト*****************************************************/

	void cbDragFinish()
	{
		SpringPanel	spCmp = GetComponent<SpringPanel>();

		if ( null != spCmp )
		{
			spCmp.onFinished += cbSpringFinish;
		}

		// Only the first drag finish after reaching the end fires the callback; IsUpdateCall stays
		// true until destroyLoadingObj, and IsScrollEnd is cleared either way.
		if ( IsScrollEnd && !IsUpdateCall )					// ドラッグで最終行にたどり着いた時
		{
			if ( null != m_cbMaxDel )
			{
				slideUpdateAncherPos();						// まだローディングが残った状態でコールバックを呼ぶ
				m_cbMaxDel( m_CurTopIdx, EndIndex );		// ロード中に入ったスクロールフラグを落とす
				IsUpdateCall = true;
			}
			IsScrollEnd = false;
		}
	}

	void cbSpringFinish()
	{
		IsSpringMove = false;
	}

	/// initialize
	public void Reset() {
		m_CurTopIdx						= 0;
		m_ScrViewPanel.clipOffset		= m_DefOffset;
		m_ScrViewPanel.transform.localPosition	= m_DefScrViewPos;
	}

	/// set scroll list callback
	public void setScrListDel( SetScrListDel del ) {
		m_cbSetDel		= del;
	}

	public void setScrListMaxDel( SetScrListDel del )
	{
		m_cbMaxDel		= del;
	}

	/// initialize setting
	public void InitSetting()
	{
	}

	// スクロールバーで数値が変わった時に呼ばれるコールバック
	public void cbScrollValueChanged() {

		// The scroll bar may report a change before Start has cached the panel.
		if ( null == m_ScrViewPanel ) {
			return;
		}

		updateScroll();
	}

	// スクロールから　更新
	public void updateScroll( bool isForse = false ) {

		// Rows scrolled past since the default offset, truncated; e.g. default y 0, current y -250
		// and cell height 100 give 2.
		int	newTopCnt = (int)((m_DefOffset.y - m_ScrViewPanel.clipOffset.y) / m_ScrollGrid.cellHeight);

		if ( newTopCnt >= 0 || isForse )
		{
			// e.g. with LineMax 3 and AllLineMax 5, a top of 3 would need rows up to 6, so this is
			// the end branch.
			if ( (newTopCnt + m_LineMax) > m_AllLineMax )
			{														// スクロールリミットを超えた時
				// Marks the end only on a new top row, with no load pending, and when DataAllMax
				// shows data beyond the visible range.
				if ( (newTopCnt != m_CurTopIdx) && !IsUpdateCall && !IsScrollEnd && DataAllMax > EndIndex )
				{
					IsScrollEnd		= true;
					IsSpringMove	= true;

					setLoadingObj();
				}

				// Without a loading prefab there is no drag wait: the top is clamped to the last
				// full page, and the max callback fires on every such update.
				if ( null == m_LoadingObjPrefs )				// ローディングオブジェクトないので直でコールバック
				{
					m_CurTopIdx = Mathf.Max(0, m_AllLineMax - m_LineMax);

					if ( null != m_cbMaxDel ) {
						m_cbMaxDel( m_CurTopIdx, EndIndex );
					}
				}
			}
			else
			{															// 通常のスクロール位置
				m_CurTopIdx	=	newTopCnt;
				if ( null != m_cbSetDel ) {
					m_cbSetDel( m_CurTopIdx, EndIndex );
				}
			}
		}
	}

	public void setAncherPoint()
	{
		// Places the end anchor at the top of the last row; e.g. 5 lines at height 100 put it at
		// -400, and 0 lines clamp to 0.
		float	calcAnc = Mathf.Max(0.0f, Mathf.Floor((float)(m_AllLineMax-1)));

		m_TopAncher.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);
		m_EndAncher.transform.localPosition	= new Vector3(0.0f, -m_ScrollGrid.cellHeight * calcAnc, 0.0f );
	}

	// 大本でメニューアイテムが変更になった時に呼ばれる
	public void setAllLineMaxAndCalc( int max )
	{
		m_AllLineMax = max;

		// Pulls the top back when the list shrinks below the visible range; e.g. 4 lines with
		// LineMax 3 give a top of 1.
		if ( EndIndex >= m_AllLineMax ) {
			m_CurTopIdx = Mathf.Max( (m_AllLineMax - m_LineMax), 0 );
		}

		setAncherPoint();
	}

	// ローディングオブジェクトをセットする
	public void setLoadingObj() {

		// At most one loading row exists at a time, and it is placed one row below the last data
		// row.
		if ( !IsLoadingLine && null != m_LoadingObjPrefs )
		{
			m_LoadingObj	= NGUITools.AddChild( m_ScrollGrid.gameObject, m_LoadingObjPrefs );

			Vector3 vect3 = new Vector3( 0.0f, (-m_ScrollGrid.cellHeight * Mathf.Floor(m_AllLineMax)), 0.0f );
			m_LoadingObj.transform.localPosition = vect3;
			IsLoadingLine					= true;
		}
	}

	// ローディングオブジェクトを作った分の位置を動かす
	public void slideUpdateAncherPos()
	{
		if ( null != m_LoadingObjPrefs )
		{
			// Moves the end anchor onto the loading row so the view can reach it.
			Vector3 vect3 = new Vector3( 0.0f, (-m_ScrollGrid.cellHeight * Mathf.Floor(m_AllLineMax)), 0.0f );
			m_EndAncher.transform.localPosition = vect3;
		}
	}

	// ローディングオブジェクトを削除する
	public void destroyLoadingObj() {

		// Clearing IsUpdateCall re-arms the end-of-list callback for the next load.
		if ( IsLoadingLine ) {
			NGUITools.Destroy( m_LoadingObj );
			setAncherPoint();
			IsUpdateCall	= false;
			IsLoadingLine	= false;
		}
	}

	// ローディングしてたらアンカーポイントを動かしたり新しい行のデータの見た目を調整する
	public void recalcUpdateCurIdxPos( int newCnt )
	{
		LHDebug.LogWarning( string.Format("new:{0} end:{1}", newCnt, EndIndex ));

		// e.g. top 4 and LineMax 3 (EndIndex 7) with newCnt 5: two rows are gone, top becomes 2,
		// and the clip offset and panel position shift two cell heights in opposite directions,
		// each clamped at 0.
		if ( newCnt < EndIndex ) {					// 画面に収まっている行数より少なくなった時

			int diffLinCnt	= EndIndex - newCnt;

			if ( diffLinCnt < 0 ) {
				diffLinCnt	= 0;
			}

			m_CurTopIdx		= newCnt - m_LineMax;

			if ( m_CurTopIdx < 0 ) {
				m_CurTopIdx = 0;
			}

			LHDebug.LogWarning( string.Format("diff:{0} CurTop:{1}", diffLinCnt, m_CurTopIdx ));

			float	calcVal	= m_ScrollGrid.cellHeight * diffLinCnt;

			Vector2	clipOff	= m_ScrViewPanel.clipOffset;

			clipOff.y		= Mathf.Min( 0.0f, clipOff.y + calcVal );

			m_ScrViewPanel.clipOffset					= clipOff;

			float	calcYPos							= Mathf.Max(0.0f, m_ScrViewPanel.transform.localPosition.y - calcVal );

			m_ScrViewPanel.transform.SetLocalPosY( calcYPos );

			LHDebug.LogWarning( string.Format("clip:{0} l_pos:{1}", m_ScrViewPanel.clipOffset.y, m_ScrViewPanel.transform.localPosition.y ));
		}
	}

	/// <summary>
	/// Editor context-menu action that shifts the view by one cell without clamping and logs the
	/// result.
	/// </summary>
	[ContextMenu("Calc1")]
	public void CalcTest1()
	{
		float	calcVal				= m_ScrollGrid.cellHeight * 1.0f;
		
		Vector2	clipOff				= m_ScrViewPanel.clipOffset;
		
		clipOff.y					= clipOff.y + calcVal;
		
		m_ScrViewPanel.clipOffset	= clipOff;
		
		float	calcYPos			= m_ScrViewPanel.transform.localPosition.y - calcVal;

		m_ScrViewPanel.transform.SetLocalPosY( calcYPos );

		LHDebug.LogWarning( string.Format("clip:{0} l_pos:{1}", m_ScrViewPanel.clipOffset.y, m_ScrViewPanel.transform.localPosition.y ));
	}

	/// <summary>
	/// Same as CalcTest1 but with ten cells.
	/// </summary>
	[ContextMenu("Calc10")]
	public void CalcTest10()
	{
		float	calcVal				= m_ScrollGrid.cellHeight * 10.0f;
		
		Vector2	clipOff				= m_ScrViewPanel.clipOffset;
		
		clipOff.y					= clipOff.y + calcVal;
		
		m_ScrViewPanel.clipOffset	= clipOff;
		
		float	calcYPos			= m_ScrViewPanel.transform.localPosition.y - calcVal;

		m_ScrViewPanel.transform.SetLocalPosY( calcYPos );

		LHDebug.LogWarning( string.Format("clip:{0} l_pos:{1}", m_ScrViewPanel.clipOffset.y, m_ScrViewPanel.transform.localPosition.y ));
	}

	/*********************************************************end*direct*/
}
