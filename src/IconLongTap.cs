/*
 * Turns a press held on a list icon into a long-tap that opens the status explanation for that
 * icon through StetasView. Press and release arrive through the GetOnPress and GetOnRelease
 * overrides. These arm or disarm a flag and a deadline, and start or stop a polling coroutine. The
 * coroutine checks every 0.1 s and holds off while the parent scroll view is being dragged. It
 * fires once, or repeats every m_longTapDuration when m_RepeatAction is set.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIEventTrigger))]
public class IconLongTap : UITap
{
	/// <summary>
	/// Shared by every instance and fetched once by whichever Awake runs first.
	/// </summary>
	private static StetasView m_StetasView;

	// 対象アイコン
	[SerializeField]
	private ListIcon2 m_ListIcon;

	// ユーザーID
	[SerializeField]
	public string m_UserId;

	// 表示・非表示ボタンでのActionを追加する場合に利用 デリゲート型
	public delegate void OnLongTap();
	public OnLongTap onLongTap;
	public OnLongTap onRelease;

	// 長押しをしているかのフラグ
	private bool m_Pressed;
	public bool Pressed { get { return m_Pressed; } }

	// Update関数の呼び出し用
	protected System.Collections.IEnumerator m_Coroutine;

	// 開始時間
	[Range(0.01f, 3f)]
	[SerializeField]
	public float m_longTapDuration = 0.5f;

	// 長タップ判定
	protected float m_TargetTime = 0f;

	protected bool tapFlg = false;

	// 繰り返し判定
	public bool m_RepeatAction = false;

	// DragScrival制御
	protected UIDragScrollView	m_DragScrView;

	protected override void Awake()
	{
		// 表示処理のクラス取得
		if (m_StetasView == null)
		{
			m_StetasView = SingletonMonoBehaviour<StetasView>.Instance;
		}

		// リストアイコンのコンポーネント取得
		if( m_ListIcon == null )
		{
			m_ListIcon = this.gameObject.GetComponent<ListIcon2>();
		}

		// The same enumerator object is reused for every press, so starting it again resumes the
		// loop from its last yield instead of beginning anew.
		m_Coroutine = TapUpdate();
		base.Awake ();
	}

	protected override void Start() 
	{
		base.Start();

		m_DragScrView = GetComponent<UIDragScrollView>();
	}

	/// <summary>
	/// 長タップ更新処理.
	/// </summary>
	/// <returns>The update.</returns>
	private IEnumerator TapUpdate()
	{
		while( true )
		{
			// Uses real time, so the hold keeps counting whatever the time scale is.
			if( tapFlg && Time.realtimeSinceStartup > m_TargetTime )
			{
				if( chkDragScroll() == false )
				{
					yield return new WaitForSeconds( 0.1f );
					continue;
				}

				// With no StetasView nothing fires and the flag stays set, so the check repeats
				// every 0.1 s while the press is held.
				if( m_StetasView != null )
				{
					// 対象アイコンを引数でわたす
					m_StetasView.ExplanationActive( m_ListIcon, m_UserId );
					LHDebug.Log("m_ActionHoldPress");

					if( m_RepeatAction )
					{
						m_TargetTime = Time.realtimeSinceStartup + m_longTapDuration;
					}
					else
					{
						tapFlg = false;
					}

					// 予約処理があれば実行
					if( onLongTap != null )
					{
						onLongTap();
					}
				}
			}

			yield return new WaitForSeconds( 0.1f );
		}
	}

	/// <summary>
	/// ドラッグスクロールの動作中かを調べる
	/// </summary>
	/// <returns><c>true</c>, if drag scroll was chked, <c>false</c> otherwise.</returns>
	protected bool chkDragScroll()
	{
		// Returns true when a long-tap may fire: there is no scroll view, or it is not being
		// dragged.
		if( m_DragScrView == null || m_DragScrView.scrollView == null )
		{
			return true;
		}

		//DragScrollViewが動いているかを調べる
		if( m_DragScrView.scrollView.isDragging == false )
		{
			return true;
		}

		return false;
	}

	protected override void Update() {
		
		base.Update();
	}

	//--------------------
	//長押し
	//--------------------

	/// <summary>
	/// 長押し開始
	/// </summary>
	private void LongTapStart()
	{
		// A disabled component ignores presses.
		if (!enabled)
		{
			return;
		}

		m_Pressed = true;
		tapFlg = true;
		m_TargetTime = Time.realtimeSinceStartup + m_longTapDuration;
		StartCoroutine( m_Coroutine );
	}

	/// <summary>
	/// 長押し終わり
	/// </summary>
	private void LongTapEnd()
	{
		m_Pressed = false;
		tapFlg = false;

		if( onRelease != null )
		{
			onRelease();
		}

		StopCoroutine( m_Coroutine );
	}

	public override void GetOnHoverOver() {
		base.GetOnHoverOver();
	}

	public override void GetOnHoverOut() {
		base.GetOnHoverOut();
	}
	
	public override void GetOnPress() {
		base.GetOnPress();

		LongTapStart();
	}
	
	public override void GetOnRelease()	{
		base.GetOnRelease();

		LongTapEnd();
	}
	public override void GetOnSelect() {
		base.GetOnSelect();
	}
	public override void GetOnDeselect() {
		base.GetOnDeselect();
	}

	public override void GetOnClickOrTap() {
		base.GetOnClickOrTap();
	}

	public override void GetOnDoubleClickOrTap() {
		base.GetOnDoubleClickOrTap();
	}

	public override void GetOnDragOver() {
		base.GetOnDragOver();
	}

	public override void GetOnDragOut(){
		base.GetOnDragOut();
	}
}
