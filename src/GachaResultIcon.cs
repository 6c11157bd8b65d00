/*
 * Shows one gacha result as an icon hidden under a cap object, then reveals it. setData must run
 * first: it stores the result, builds the card data handed to m_Icon, and derives the rarity tier
 * from that card. openIcon then runs as a coroutine. For a new card at Rare_3 or above, it spawns
 * the detail effect and waits for it to close before revealing. forceIconOpen reveals at once, and
 * IsOpenIcon reports whether the reveal has finished.
 */
using UnityEngine;
using System.Collections;

public class GachaResultIcon : MonoBehaviour
{
	//--------------------------------------------------------------------------

	// プロパティ
	//--------------------------------------------------------------------------

	public bool IsOpenIcon { get; private set; }

	public enum RareType
	{
		Normal = 0,
		Rare,
		SuperRare,
		UltraRare,
	}
	/// <summary>
	/// Set only by setRareStateus; it reads Normal until setData runs.
	/// </summary>
	RareType m_RareType;
	public RareType IsRareType
	{
		get{ return m_RareType; }
	}

	public float m_WaitEffectTime = 0.5f;

	[SerializeField]
	GameObject m_Cap;

	[SerializeField]
	ListIcon2	m_Icon = null;

	[SerializeField]
	GameObject	m_DetailEffectPrefs = null;

	// データ =================================================================

	NwDataGacha		m_data;						// ガチャ結果を保持しておくメンバ

	StetasView m_DetailView;

	GachaDetailEffect m_DetailEffect;


	// メソッド ===============================================================

	void Awake()
	{
		if (m_DetailView == null) m_DetailView = SingletonMonoBehaviour<StetasView>.Instance;
	}

	// 初期化
	public void setData( int idx, NwDataGacha data )
	{
		m_data = data;

		m_Icon.SetCharaParam_No_ID( idx, m_data._00 );

		CommonDataManager.cls_OneCardData _data = new CommonDataManager.cls_OneCardData( m_data._00, 0, m_data._02, 0, 0, 0, 1, 0 );
		_data.M_UsedNo = m_data._01;
		_data.M_LV		 = _data.ExpToLv( m_data._02 );
		_data.M_Skill_LV = _data.SkillExpToSkillLv( m_data._03 );
		_data.AddExtra(m_data._04,m_data._05,m_data._06);
		// Only a value of exactly 1 marks the card as new.
		_data.m_NewCheck = m_data._07 == 1;

		// Must be assigned before setRareStateus and openDetailViewChk, since both read the rarity
		// and new flag from m_Icon.M_charaDATA.
		m_Icon.M_charaDATA = _data;
		// 全レアリティを取得
		setRareStateus();
		m_Icon.setDrawParam(CommonDataManager.E_SORT_TYPE.SORT_2_Rare);
		m_Icon.FavoriteCheck = false;
		m_Icon.M_NEW.gameObject.SetActive(_data.m_NewCheck);

		// Resets the flag so a reused icon counts as unopened until it is revealed again.
		IsOpenIcon = false;
	}

	// フィルムから出すアニメーション
	public IEnumerator openIcon()
	{
		// タイミングを合わせるためのウェイト
		yield return new WaitForSeconds( m_WaitEffectTime );

		// アイコンのエフェクト再生を行うか判定
		if( openDetailViewChk() )
		{
			 // Blocks until the spawned effect stops reporting IsOpen, so the cap stays on for the
			 // whole effect.
			 yield return StartCoroutine( openDetailWindow() );
		}
		else
		{
			yield return new WaitForSeconds( 0.5f );
		}

		m_Cap.SetActive(false);
		m_Icon.gameObject.SetActive(true);
		IsOpenIcon = true;
	}

	// エフェクトを無視してフィルムからアイコンを出すアニメーション
	public void forceIconOpen()
	{
		m_Cap.SetActive(false);
		m_Icon.gameObject.SetActive(true);
		IsOpenIcon = true;
	}

	//--------

	/// <summary>
	/// 詳細表示を開く.
	/// </summary>
	/// <returns>The detail window.</returns>
	IEnumerator openDetailWindow()
	{
		GameObject obj = NGUITools.AddChild( SubMenu_SHOP7_GachaResult.Instance, m_DetailEffectPrefs );

		m_DetailEffect = obj.GetComponent<GachaDetailEffect>();

		m_DetailEffect.setData( m_Icon.M_charaDATA, false );

		StartCoroutine( m_DetailEffect.openAnim() );

		// Polled once per frame; the effect object is destroyed only after IsOpen turns false.
		while( m_DetailEffect.IsOpen )
		{
			yield return null;
		}

		NGUITools.Destroy( m_DetailEffect.gameObject );
		m_DetailEffect = null;
	}

	//--------

	/// <summary>
	/// 詳細表示を開くかどうかの判定.
	/// </summary>
	/// <returns><c>true</c>, if detail view chk was opened, <c>false</c> otherwise.</returns>
	bool openDetailViewChk()
	{
		// Both conditions are needed: a new Rare_4 card plays the effect, while a Rare_4 card not
		// flagged new, or a new card below Rare_3, just waits 0.5 s.
		return( m_Icon.M_charaDATA.M_Rera >= CharaMaster.Rare.Rare_3 &&
				   		 m_Icon.M_charaDATA.m_NewCheck == true );
	}

	//--------------------------------------------------------------------------
	/// レアリティ状態の取得
	//--------------------------------------------------------------------------

	void setRareStateus()
	{
		// Rare_3, Rare_4 and Rare_5 map to Rare, SuperRare and UltraRare; every other rarity falls
		// to Normal.
		switch (m_Icon.M_charaDATA.M_Rera)
		{
			// レア
			case CharaMaster.Rare.Rare_3:
				m_RareType = RareType.Rare;
				break;

			// スーパレア
			case CharaMaster.Rare.Rare_4:
				m_RareType = RareType.SuperRare;
				break;

			// ウルトラレア
			case CharaMaster.Rare.Rare_5:
				m_RareType = RareType.UltraRare;
				break;

			// ノーマル
			default:
				m_RareType = RareType.Normal;
				break;
		}
	}

}
