/*
 * Shows the result of a unit evolution. SetUnit is called by the evolution menu before it switches
 * here. It loads the base unit's illustration, fills and spaces the material icons, and registers
 * SetEvolUnit so the animation monitor can swap in the evolved illustration. PreProcess blocks the
 * back action, records the KPI cost and starts the animation. The animation's end runs ResultView,
 * which shows the result frame and moves the tutorial tags forward. A skip click either skips the
 * animation or, once it loops, runs MenuEndFunc, which removes the used materials, applies the
 * evolution, sends the KPI event and changes menu. PostProcess restores the back action and
 * destroys this object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サブメニュー ユニットミックス Deck_3_2
/// </summary>
public class SubMenu_DECK3_UnitMix2_Effect : SubMenuBase {

	[SerializeField] private SubMenu_Mix_AnimMonitoring	m_AnimMonitoring;
	[SerializeField] private MaterialEquallySpacedSetting		m_EquallySpaced	;

	[SerializeField] private ListIcon2					m_BaseUnitIcon;
	[SerializeField] protected UI2DSprite 				m_BaseUnitSprite;

	[SerializeField] protected UI2DSprite 				m_EvolUnitSprite;

	[SerializeField] private UIGrid						m_Grid;
	[SerializeField] private GameObject					m_MatIconPrefab;

	/// <summary>
	/// Awake creates one material icon for each of these positions, and SetUnitMat pairs position i
	/// with icon i.
	/// </summary>
	[SerializeField] private List<GameObject>			m_MatIconPosS;
	[SerializeField] private GameObject					m_MatIconRoot;
	[SerializeField] private List<ListIcon2>			m_MatIconList;
	[SerializeField] private UIButton					m_BG;
	[SerializeField] private GameObject 				m_BaseUnit;
	/// <summary>
	/// The selected material slots, including null slots, as passed to SetUnit; MenuEndFunc reads
	/// them to delete the used cards and KpiPreProcess reads them to record the card ids used.
	/// </summary>
	[SerializeField] private List<CommonDataManager.cls_OneCardData>	m_MatIconS;
	[SerializeField] private UISprite[]					m_SuccesText;

	[SerializeField] private SubMenu_Mix2_ResultFrame		m_ResultFrame;

	private SubMenu_DECK3_UnitMix2_Menu	m_SubMenu_DECK3_UnitMix2_Menu;
	/// <summary>
	/// Looked up lazily from m_NextSubMenu on first access and cached afterwards.
	/// </summary>
	public SubMenu_DECK3_UnitMix2_Menu M_SubMenu_DECK3_UnitMix2_Menu { get { if(m_SubMenu_DECK3_UnitMix2_Menu==null) { m_SubMenu_DECK3_UnitMix2_Menu = m_NextSubMenu.GetComponent<SubMenu_DECK3_UnitMix2_Menu>(); } return m_SubMenu_DECK3_UnitMix2_Menu; } }

	/// <summary>
	/// Created by KpiInitProcess, filled by KpiPreProcess and KpiPostProcess, then sent; it stays
	/// unset when PreProcess runs under tutorial tag UNIT_EVOL_3 or UNIT_EVOL_4.
	/// </summary>
	private Kpi.CardEvolution kpiobj;

	protected override void Awake ()
	{
		base.Awake ();

		// リストセットアップ
		foreach(GameObject pos in m_MatIconPosS)
		{
			// リストの生成
			GameObject Obj = NGUITools.AddChild( m_MatIconRoot, m_MatIconPrefab );
			Obj.SetActive( true );

			// 素材リストにアイコン登録
			m_MatIconList.Add( Obj.GetComponent<ListIcon2>() );

			// リストの配置取得
			Obj.GetComponent<ListIconUnitMix1_Effect>().SetTarget( pos );
		}
	}

	protected override void Start ()
	{
		base.Start ();
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
	}

	public override void PreProcess ()
	{
		base.PreProcess ();

		// The back action stays off until PostProcess turns it back on.
		M_MainMenu.M_BackEneable = false;
		
		m_Grid.Reposition();

		// The callback is registered before AnimStart, so ResultView runs once the animation
		// finishes.
		m_AnimMonitoring.SetAnimEndFunction(() => 
		{
			StartCoroutine(ResultView());
		}
		);

		// The menu sent this command before switching here, so its output is already available for
		// the cost calculation.
		KpiInitProcess(NetworkManager.Instance.GetCmd<NwCmdUnitEvo>());

		FrameNegative();
		if(CommonDataManager.Instance.IsTutrialProgres_Evolution()){
			// Turning the background button off during the evolution tutorial prevents skip
			// clicks; ResultView turns it back on when the tag moves from UNIT_EVOL_4 to
			// UNIT_EVOL_5.
			m_BG.enabled = false;
		}
		m_AnimMonitoring.AnimStart();
	}

	public override void InitButtons (int stageNo)
	{
		LHDebug.Log ("InitButtons : " + gameObject);
	}

	public override void PostProcess ()
	{
		base.PostProcess ();
	
		if(CommonDataManager.Instance.m_UserData.m_TutorialFlags[1] == 1)
		{
			CommonDataManager.Instance.m_UserData.m_TutorialFlags[1] = 0;
		}
		M_MainMenu.M_BackEneable = true;
		// This screen is destroyed each time it is left.
		Destroy(gameObject);
	}

	public void AnimationEnd()
	{
		StartCoroutine(ResultView());
	}

	/// <summary>
	/// With _selectIcon [A, null, B], the null slot is skipped, so two material icons are shown and
	/// EquallySpaced receives 2. The full list, nulls included, is still stored in m_MatIconS.
	/// </summary>
	public void SetUnit(ListIcon2 _baseIcon, List<CommonDataManager.cls_OneCardData> _selectIcon)
	{
		// 進化ベースユニットのセットを行う
		m_BaseUnitIcon = _baseIcon;
		Sprite _sprite=null;
		// スプライトの指定を行います
		if(NetworkManager.Instance.Config.IsAvailableAB){
			_sprite = AssetBundleHelper.Instance.LoadCommonUnitIllust<Sprite>(_baseIcon.M_charaDATA.M_EnemyTexName);
		}else{
			_sprite = ResourceManager.LoadSprite(_baseIcon.M_charaDATA.M_EnemyTexName);
		}

		// ユニットの差し替え
		m_BaseUnitSprite.nextSprite = _sprite;
		// The sprite is sized to the pixel size of its texture.
		m_BaseUnitSprite.SetDimensions(_sprite.texture.width, _sprite.texture.height);

		// 使った素材をパラメータから割り出します
		List<string> MatList = new List<string>();
		foreach( CommonDataManager.cls_OneCardData _card in _selectIcon)
		{
			if(_card==null)
			{
				continue;
			}
			MatList.Add( _card.M_UsedNo );
		}

		// 素材の表示
		SetUnitMat( MatList );

		// 素材の整列
		m_EquallySpaced.EquallySpaced(_selectIcon.FindAll(n=>{return n!=null;}).Count);

		// 状態遷移時にスプライトを再取得する
		m_AnimMonitoring.SetCharaChangeFunction(SetEvolUnit);

		m_ResultFrame.SetUnit(_baseIcon);

		m_MatIconS = _selectIcon;
	}

	// 進化素材のセット
	public void SetEvolUnit()
	{
		// ｍ_ベースユニットから進化ベースを逆算
		EvolutionMaster.Param _EvoParam = SingletonMonoBehaviour<CommonDataManager>.Instance.GetEvolutionMaster(m_BaseUnitIcon.M_CharaMasterID);

		// 逆算したIDから進化ベースを割り出す
		string EvlIll = DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(_M => {return _M.id == _EvoParam.afterId;}).unitTexName;

		// スプライトの指定を行います
		Sprite _sprite = null;
		if(NetworkManager.Instance.Config.IsAvailableAB){
			_sprite = AssetBundleHelper.Instance.LoadCommonUnitIllust<Sprite>(EvlIll);
		}else{
			_sprite = ResourceManager.LoadSprite(EvlIll);
		}
		
		// ユニットの差し替え
		m_BaseUnitSprite.nextSprite = _sprite;
		m_BaseUnitSprite.SetDimensions(_sprite.texture.width, _sprite.texture.height);
		Debug.Log("SetEvolUnit " + EvlIll);
	}

	// 素材強化のセット
	public void SetUnitMat(List<string> selectIcon)
	{
		// Goes over every position, not over every material. For example, with 5 positions and 2
		// used numbers, icons 0 and 1 are filled and shown, and icons 2 to 4 are hidden together
		// with their positions. Materials past the position count are not shown.
		for(int i=0; i<m_MatIconPosS.Count; ++i )
		{
			if( i< selectIcon.Count )
			{
				// 素材強化パート
				// パラメータを設定します
				string used_no = selectIcon[i];
				// The displayed card data is fetched again from CommonDataManager by its used
				// number.
				CommonDataManager.cls_OneCardData _carddata = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use( used_no );
				m_MatIconList[i].SetCharaParam_Card(i, _carddata, used_no );		//カードのパラメータから変更する場合はこちら
				m_MatIconList[i].Info_OFF();
				m_MatIconList[i].Frame_Off();
				m_MatIconList[i].NEW_Off();
				m_MatIconList[i].Rare_Off();
				m_MatIconList[i].setDrawParam( CommonDataManager.E_SORT_TYPE.MAX);	// 有効化してはならないセッティングに変更
				m_MatIconList[i].gameObject.SetActive(true);
				m_MatIconPosS[i].gameObject.SetActive(true);
			}
			else
			{
				m_MatIconList[i].gameObject.SetActive(false);
				m_MatIconPosS[i].gameObject.SetActive(false);
			}
		}
		// Repositions the grid after the active icons change.
		m_Grid.Reposition();
	}

	public void OnClickSkip()
	{
		// While the animation has not yet reached its loop, a click skips it, and the skip
		// callback sets the evolved illustration so the skipped character change still shows. Once
		// the animation loops, the click finishes the screen, unless the legacy animation is still
		// playing.
		if(!m_AnimMonitoring.IsAnimLooping())
		{
			m_AnimMonitoring.AnimSkip(() => 
			{
				SetEvolUnit();
			}
			);
		}
		else
		{
			if(animation.isPlaying) return;

			MenuEndFunc();
		}
	}

	private void FrameNegative()
	{
		foreach(UISprite SText in m_SuccesText){
			SText.gameObject.SetActive(false);
		}
		TextReset();

	}

	private void TextReset()
	{
	
	}

	IEnumerator ResultView()
	{
		if(SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_EVOL_3")
		{
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("UNIT_EVOL_4");
		}
		m_ResultFrame.Init(m_BaseUnitIcon);
		m_ResultFrame.SetUnit(m_BaseUnitIcon);
		SucssesView();

		yield return new WaitForSeconds(1.0f);
		m_ResultFrame.gameObject.SetActive(true);

		yield return new WaitForSeconds(1.0f);
		StartCoroutine(ExpUpFunc());


		if(SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_EVOL_4")
		{
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("UNIT_EVOL_5");
			m_BG.enabled = true;
		}
		yield return null;
	}

	private void SucssesView()
	{
	}


	IEnumerator ExpUpFunc()
	{
		yield return null;
	}



	IEnumerator ExpUpFunc(int _Exp, Action _EndFunc)
	{
		// Calls the end callback at once when one is given.
		if(_EndFunc!=null)
			_EndFunc();

		yield return null;
	}


	private void ExtraUpFunc(int _Extra_HP,int _Extra_ATK,int _Extra_SP)
	{
		// The extra stats are added to the card data and to the result frame together, so the
		// frame matches the data.
		m_BaseUnitIcon.M_charaDATA.AddExtra(_Extra_HP,_Extra_ATK,_Extra_SP);
		m_ResultFrame.AddExtra(_Extra_HP,_Extra_ATK,_Extra_SP);

	}

	IEnumerator LevelUpFunc( int _exp, System.Action<int> _LoopFunc, Action _EndFunc)
	{
		yield return null;
	}

	IEnumerator SSkillChangeFunc(int _skillBefor, Action _EndFunc)
	{
		yield return null;
	}


	IEnumerator SkillUpFunc(int _skillExp, System.Action<int> _LoopFunc, Action _EndFunc)
	{
		yield return null;
	}


	/// <summary>
	/// 次画面への移行
	/// </summary>
	private void MenuEndFunc()
	{
		// Must run before the materials are removed and EvolutionCardData is applied, so the
		// "before" stats come from the unevolved card.
		KpiPreProcess(m_BaseUnitIcon.M_charaDATA);
		/// 素材の削除
		foreach(CommonDataManager.cls_OneCardData _list in m_MatIconS.FindAll(n=>{return n!=null;})){
			CommonDataManager.cls_OneCardData ret = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_list.M_UsedNo);
			SingletonMonoBehaviour<CommonDataManager>.Instance.DecOneCardData(ret);
		}

		/// 進化処理

		#region TutorialEndviewWork
		if(SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_EVOL_5")
		{
			NwCmdTutorialEndevo cmd = NetworkManager.Instance.GetCmd<NwCmdTutorialEndevo>();
			// Under tag UNIT_EVOL_5 the tutorial command's result is applied and no KPI event is
			// sent, matching the early return in KpiPostProcess.
			SingletonMonoBehaviour<CommonDataManager>.Instance.EvolutionCardData(m_BaseUnitIcon.M_UsedNo,cmd);
			SingletonMonoBehaviour<CommonDataManager>.Instance.OpenBtn_Deck0Btn_Mix2();
		}
		else
		#endregion
		{
			var cmd = NetworkManager.Instance.GetCmd<NwCmdUnitEvo>();
			SingletonMonoBehaviour<CommonDataManager>.Instance.EvolutionCardData(m_BaseUnitIcon.M_UsedNo,cmd);
			
			// The evolved card is found by the ID in the command's output and recorded as the
			// "after" state.
			KpiPostProcess(SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(cmd.outParam._02._00));
		}

		// The menu change comes last, after the local card data has been updated.
		M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
	}

	private IEnumerator StetasLastUpdate()
	{
		Debug.Log("StetasLastUpdate");
		yield return null;
	}

	#region KPI
	void KpiInitProcess (NwCmdUnitEvo cmd)
	{
		// No KPI record is created under tag UNIT_EVOL_3 or UNIT_EVOL_4.
		if(SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_EVOL_3" ||
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_EVOL_4")
		{
			return;
		}
		//very beginning
		
		kpiobj = new Kpi.CardEvolution();
		// Cost is current money minus the command's _01 output. For example, 5000 − 3000 records a
		// cost of 2000.
		kpiobj.evolution_cost = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_GameMonney - cmd.outParam._01;
	}

	void KpiPreProcess (CommonDataManager.cls_OneCardData card)
	{
		if(SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_EVOL_5")
		{
			return;
		}
		//materials
		List<int> mats = new List<int>(); 
		foreach(var _item in m_MatIconS){
			if(_item==null){
				// Collection stops at the first null slot. For example, [A, null, B] records only
				// A, and card_num_used is 1.
				break;
			}
			mats.Add(_item.m_CardMaster_ID);
		}
		kpiobj.card_ids_used = new KpiVarchar(mats.ToArray());
		kpiobj.card_num_used = mats.Count;
		//before status
		kpiobj.rarity_bef = (int)card.M_Rera;
		kpiobj.hp_bef = card.M_HP;
		kpiobj.atk_bef = card.M_ATK;
		kpiobj.mgi_bef = card.M_SP;
		kpiobj.card_xp_bef = card.NowLV_Exp();
		kpiobj.card_lv_bef = card.M_LV;
		kpiobj.skill_lv_bef = card.M_Skill_LV;
	}
	
	void KpiPostProcess (CommonDataManager.cls_OneCardData card)
	{
		if(SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_EVOL_5")
		{
			return;
		}
		kpiobj.base_card_id = card.m_CardMaster_ID;
		kpiobj.rarity_aft = (int)card.M_Rera;
		kpiobj.hp_aft = card.M_HP;
		kpiobj.atk_aft = card.M_ATK;
		kpiobj.mgi_aft = card.M_SP;
		kpiobj.card_xp_aft = card.NowLV_Exp();
		kpiobj.card_lv_aft = card.M_LV;
		kpiobj.skill_lv_aft = card.M_Skill_LV;
		// Sends the record once both the "before" and "after" stats have been filled in.
		KpiSendWrapper.SendEvent(kpiobj);
	}
	#endregion

}
