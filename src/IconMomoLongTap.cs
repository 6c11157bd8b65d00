/*
 * A long-tap variant that opens StetasMomonga's explanation for a ListIconMomo. Awake puts this
 * class's own polling loop into m_Coroutine, so the inherited press and release handlers start and
 * stop it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIEventTrigger))]
public class IconMomoLongTap : IconLongTap
{
	private static StetasMomonga m_StetasView;

	// 対象アイコン
	[SerializeField]
	private ListIconMomo m_ListIconMomo;

	protected override void Awake()
	{
		// リストアイコンのコンポーネント取得
		if( m_ListIconMomo == null )
		{
			m_ListIconMomo = this.gameObject.GetComponent<ListIconMomo>();
		}
		
		m_Coroutine = TapUpdate();
	}
	
	protected override void Start()
	{
		// 表示処理のクラス取得
		if (m_StetasView == null)
		{
			// Fetched in Start; the shared static is kept once it has been found.
			m_StetasView = SingletonMonoBehaviour<StetasMomonga>.Instance;
		}
		
		base.Start();
	}

	/// <summary>
	/// 長タップ更新処理.
	/// </summary>
	/// <returns>The update.</returns>
	private IEnumerator TapUpdate()
	{
		while( true )
		{
			if( tapFlg && Time.realtimeSinceStartup > m_TargetTime )
			{
				if( chkDragScroll() == false )
				{
					yield return new WaitForSeconds( 0.1f );
					continue;
				}

				// A missing view leaves the long-tap armed and retries every 0.1 s while the press
				// is held.
				if( m_StetasView == null)
				{
					Debug.Log("IconMomoLongTap m_StetasView == null ");
					yield return new WaitForSeconds( 0.1f );
					continue;
				}

				// 対象アイコンを引数でわたす
				m_StetasView.ExplanationActive( m_ListIconMomo, m_UserId );
				Debug.Log("IconMomoLongTap _ActionHoldPress");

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

			yield return new WaitForSeconds( 0.1f );
		}
	}

	protected override void Update() {
		
		base.Update();
	}	

}
