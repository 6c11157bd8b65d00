/*
 * Sets up a unit evolution. SetBaseUnit takes the owned card list and the chosen base unit, reads
 * up to five material IDs from the evolution master, and matches each ID to a distinct owned card.
 * It then works out the coin cost and updates the OK button. The decision button either opens the
 * warning window or goes straight to GoToResult. GoToResult sends the evolution command, or the
 * tutorial command, and on success passes the base and materials to the effect screen and switches
 * to it. While this screen is enabled, closing the status view rechecks the materials.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// サブメニュー ユニットミックス Deck_3_1
/// </summary>
public class SubMenu_DECK3_UnitMix2_Menu : SubMenuBase {

	[SerializeField] private ListIcon2									m_BaseUnit					;
	[SerializeField] private int										m_EvolUnitNo				;
	private List<CommonDataManager.cls_OneCardData>						m_SortCardList				;
	/// <summary>
	/// Holds one slot per material ID, in the master's order; a slot is null for an ID of 0 or when
	/// no unused owned card matches.
	/// </summary>
	private List<CommonDataManager.cls_OneCardData>						m_MatDataList				;


	[SerializeField] private SubMenu_Mix2_MatFrame						m_MatFrame;
	[SerializeField] private UILabel									m_mixMoney;
	[SerializeField] private int M_Money{get;set;}
	[SerializeField] private ListControl								m_ListControlWarning;
	[SerializeField] private ListControl								m_ListControlResult;

	[SerializeField] private SubMenu_Mix2_Warning						m_Mix2_Warning;
	[SerializeField] private GameObject									m_Menu_UnitListBase_prefab;
	[SerializeField] private GameObject									m_Menu_MixEffect_prefab;

	private GameObject													m_Menu_UnitListBase;
	private GameObject													m_Menu_MixEffect;

	/// <summary>
	/// When true, ButtonWorning disables OK; its value comes from m_MatFrame.SetUnit.
	/// </summary>
	private bool														m_NotUsedMatrix;

	[SerializeField] private UISprite m_OK_ButtonSprite;
	[SerializeField] private BoxCollider m_OK_ButtonCollider;

	[SerializeField] private UILabel m_CoinCnt;
	[SerializeField] private TweenColor m_CoinCntTween;


	protected override void Awake ()
	{
		base.Awake ();
		m_mixMoney.text = "0";
		MenuLink<SubMenu_DECK3_UnitMix2>();
	}

	protected override void Start ()
	{
		base.Start ();
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable ();

		var ret = StetasView.Instance;
		if(ret!=null)
		{
			// Added here and removed in OnDisable, so the handler is attached only while this
			// screen is enabled.
			ret.CloseEvent += StetasDisableEvent;
		}
	}
	protected override void OnDisable ()
	{
		base.OnDisable ();
		
		var ret = StetasView.Instance;
		if(ret!=null)
		{
			ret.CloseEvent -= StetasDisableEvent;
		}
	}

	public override void InitButtons (int stageNo)
	{
		LHDebug.Log ("InitButtons : " + gameObject);
	}

	public override void PreProcess ()
	{
		base.PreProcess ();

		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset( FooterScroolText.TEXT_TAG._15_EVOL_TOP );

		// Each prefab is created only once. The reference is set inside the coroutine callback, so
		// it stays null until loading has finished.
		if( m_Menu_UnitListBase_prefab != null && m_Menu_UnitListBase == null)
		{
			// 実体化と登録にコルーチンを挟む
			StartCoroutine( IE_MenuLoad( m_Menu_UnitListBase_prefab, (ret) => { m_Menu_UnitListBase = ret; } ) );
		}

		if( m_Menu_MixEffect_prefab != null && m_Menu_MixEffect == null)
		{
			// 実体化と登録にコルーチンを挟む
			StartCoroutine( IE_MenuLoad( m_Menu_MixEffect_prefab, (ret) => { m_Menu_MixEffect = ret; } ) );
		}
		if(SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_EVOL_2"){
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("UNIT_EVOL_3");
		}
	}

	public override void PostProcess ()
	{
		base.PostProcess ();

		// Moves the warning panel off screen, to local x 1500.
		ExtensionClass.SetLocalPosX(m_Mix2_Warning.transform, 1500);
	}
	

	

	public void OnClickBaseUnit()
	{
		// ベースユニットのクリック　進化画面からベースセレクト画面へ飛ぶ
		M_MainMenu.MenuChange(m_Menu_UnitListBase);
	}

	public void OnClickDecision()
	{
		if( m_Mix2_Warning.WarningNecessary() )
		{
			m_ListControlWarning.ViewSetWindow_In();
		}
		else
		{
			GoToResult();
		}
	}

	public void OnClickGoToResult()
	{
		GoToResult();
	}

	public void GoToResult()
	{
		// Material used numbers are collected with null slots dropped; only the non-tutorial
		// command receives them.
		List<string> MatList = new List<string>();
		foreach( CommonDataManager.cls_OneCardData _card in m_MatDataList.FindAll(n=>n!=null) )
		{
			MatList.Add( _card.M_UsedNo );
		}

		if(SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_EVOL_3")
		{
			UnitNetWork UnitNW = new UnitNetWork();

			// The loading effect ends whether or not the request succeeds. On an error the screen
			// does not change.
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
			UnitNW.StartNwCmd_TutorialEndevo((result)=>
			                                 {
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
				if(result.Error == NetworkError.NoError)
				{
					// The full slot list, nulls included, is passed on; the effect screen filters
					// the nulls itself.
					m_Menu_MixEffect.GetComponent<SubMenu_DECK3_UnitMix2_Effect>().SetUnit(m_BaseUnit, m_MatDataList );
					M_MainMenu.MenuChange(m_Menu_MixEffect);
				}
			}
			);
		}
		else
		{
			UnitNetWork UnitNW = new UnitNetWork();
			
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
			UnitNW.StartNwCmd_UnitEvo(m_BaseUnit.M_UsedNo, MatList,(result)=>
			                          {
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
				if(result.Error == NetworkError.NoError)
				{
					m_Menu_MixEffect.GetComponent<SubMenu_DECK3_UnitMix2_Effect>().SetUnit(m_BaseUnit, m_MatDataList );
					M_MainMenu.MenuChange(m_Menu_MixEffect);
				}
			}
			);
		}
	}


	// 進化と所持データ
	public void SetBaseUnit(List<CommonDataManager.cls_OneCardData> _SortList, ListIcon2 _BaseUnit )
	{
		m_BaseUnit = _BaseUnit;
		m_SortCardList = _SortList;

		EvolutionMaster.Param selectParam = SingletonMonoBehaviour<CommonDataManager>.Instance.GetEvolutionMaster(_BaseUnit.M_CharaMasterID);
		// 一時リストを高速で生成していく
		List<CommonDataManager.cls_OneCardData> _List 
			= new List<CommonDataManager.cls_OneCardData>(m_SortCardList);
		m_MatDataList = new List<CommonDataManager.cls_OneCardData>();

		// 素材IDを処理する
		List<int> MatIDList = new List<int>( new List<int>(){selectParam.matId_1, selectParam.matId_2, selectParam.matId_3, selectParam.matId_4, selectParam.matId_5} );

		m_NotUsedMatrix = false;
		m_MatDataList.Clear();
		// For example, with IDs [101, 101, 0, 0, 0] and owned cards X(101), Y(101), Z(102), the
		// result is [X, Y, null, null, null]. The first card found is removed, so the second 101
		// matches Y. If only X were owned, the second Find returns null, Remove(null) changes
		// nothing, and that slot stays null.
		foreach( int id in MatIDList )
		{
			if(id == 0)
			{
				m_MatDataList.Add(null);
				continue;
			}
			
			CommonDataManager.cls_OneCardData card = _List.Find(n=>n.m_CardMaster_ID == id);
			if( card == null )
			{
				m_NotUsedMatrix = true;	// 全てが足りないわけではないが1つ以上足りない状態を作り出します
			}
			
			_List.Remove(card);
			m_MatDataList.Add(card);
		}
		// 進化素材の可消失をさらに矯正いたします
		m_NotUsedMatrix = false;

		// UIの表示
		m_NotUsedMatrix = m_MatFrame.SetUnit(m_BaseUnit,selectParam,new List<CommonDataManager.cls_OneCardData>(m_SortCardList) , m_MatDataList );
		m_Mix2_Warning.SetUnit(m_BaseUnit,selectParam,new List<CommonDataManager.cls_OneCardData>(m_SortCardList) , m_MatDataList );

		// Cost is the master cost times the base unit's maximum level. For example, 500 × 50 =
		// 25000. During the evolution tutorial it is 0.
		M_Money = selectParam.cost * m_BaseUnit.M_CHARA_maxLv;
		if(SingletonMonoBehaviour<CommonDataManager>.Instance.IsTutrialProgres_Evolution())
		{
			M_Money = 0;
		}
		m_mixMoney.text = M_Money.ToString() ;
		ButtonWorning();
	}

	public void StetasDisableEvent(ListIcon2 icon)
	{
		EvolutionMaster.Param selectParam = SingletonMonoBehaviour<CommonDataManager>.Instance.GetEvolutionMaster(m_BaseUnit.M_CharaMasterID);
		m_MatFrame.Mix2_ErrCheck(icon);
		m_NotUsedMatrix = m_MatFrame.SetUnit(m_BaseUnit,selectParam,new List<CommonDataManager.cls_OneCardData>(m_SortCardList) , m_MatDataList );
		m_Mix2_Warning.SetUnit(m_BaseUnit,selectParam,new List<CommonDataManager.cls_OneCardData>(m_SortCardList) , m_MatDataList );
		ButtonWorning();
	}	

	
	public void ButtonWorning()
	{
		// A shortage of money is checked first, so it alone starts the coin-count tween. Missing
		// materials only grey out OK and reset the coin colour. Otherwise OK is enabled.
		if(SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_GameMonney < M_Money)
		{
			m_OK_ButtonCollider.enabled = false;
			m_OK_ButtonSprite.color = Color.gray;
			m_CoinCntTween.enabled = true;
		}
		else if(m_NotUsedMatrix)
		{
			m_OK_ButtonCollider.enabled = false;
			m_OK_ButtonSprite.color = Color.gray;

			m_CoinCntTween.enabled = false;
			m_CoinCnt.color = Color.white;
		}
		else
		{
			m_OK_ButtonCollider.enabled = true;
			m_OK_ButtonSprite.color = Color.white;

			m_CoinCntTween.enabled = false;
			m_CoinCnt.color = Color.white;
		}
	}

}
