/*
 * Evolution picker: lists owned units, marks those without an evolution master or without the
 * required material units, and handles taps on the rest. A tap builds an ordered list of every
 * other owned card and passes it, with the tapped icon, to the next sub-menu before switching to
 * it. PreProcess sorts by acquisition order at tutorial step UNIT_EVOL_1, and otherwise by deck,
 * advancing step 5 once loading ends. PostProcess ends the tutorial at step UNIT_EVOL_6.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ★素材選びサブメニュー★ 2/3
/// </summary>
public class SubMenu_DECK3_UnitMix2 : SubMenuIconListBase
{
	private SubMenu_DECK3_UnitMix2_Menu m_SubMenu_DECK2_UnitMix2_Menu;

	/// <summary>
	/// 戻るやつ。
	/// </summary>
	public override void V_MenuLink_()
	{
	}

	public SubMenu_DECK3_UnitMix2_Menu M_SubMenu_DECK2_UnitMix2_Menu
	{
			get
			{
				// While the field is null, the next sub-menu component is looked up on
				// m_NextSubMenu on each access.
				return m_SubMenu_DECK2_UnitMix2_Menu ?? m_NextSubMenu.GetComponent<SubMenu_DECK3_UnitMix2_Menu>();
			}
	}

	#region ■ 遷移系

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}
	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}
	#endregion

	/// <summary>
	/// 前方処理
	/// </summary>
	public override void PreProcess()
	{
		base.PreProcess();

		//メニューフッターメッセージ変化
		FooterScroolText.Instance.Reset(FooterScroolText.TEXT_TAG._14_EVOL_UNIT);

		//チュートリアルフラグ解除
		IsTutorial = false;
		//進化枠初めての場合、初期化作業行う
		if (MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_EVOL_1")
		{
			//チュートリアルフラグ立てる
			MenuTutorialControl.Instance.SetTutorial("UNIT_EVOL_2");
			IsTutorial = true;

			//駒の情報を操作する。
			TutorialEvolUnitAdd();

			// The tutorial sorts by acquisition order and shows that sort on the button once
			// loading ends.
			CoroutineManager.Start(
				AddItems(
					//onComleat
					delegate
					{
						Buttonsort_1_GetOrder();
						SystemButtonTextChange(CommonDataManager.E_SORT_TYPE.SORT_1_GetOrder);
						m_SortMenuSortPanel.Buttonsort();
					}
				)
			);
		}
		else
		{
			CoroutineManager.Start(
				AddItems(
					//onComleat
					delegate
					{
						Buttonsort_0_Deck();
						SystemButtonTextChange(CommonDataManager.Instance.m_SystemData.GetSortConditionFast());                                            //ソートボタンの表示を元に戻す
						m_SortMenuSortPanel.Buttonsort();

						// Checked inside the delegate, so step 5 advances only after the list has
						// loaded.
						if (MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_EVOL_5")
						{
							TutorialEvolUnitDec();
							MenuTutorialControl.Instance.SetTutorial("UNIT_EVOL_6");
						}
					}
				)
			);
		}

		//リスト表示を開始
		FilterFunc();
		// Filtering and sorting start at once, before the load-completion delegates above run.
		SortFunc();
	}

	void TutorialEvolUnitDec()
	{
	}

	/// <summary>
	/// 後方処理
	/// </summary>
	public override void PostProcess()
	{
		base.PostProcess();
		// Ending the tutorial here, at step 6, keeps its master data in order if the screen is
		// left early.
		if (MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_EVOL_6")
		{
			// 途中でキャンセルするとマスターが狂うので、自然に引き継がれる。
			MenuTutorialControl.Instance.EndTutorial();
		}
	}

	public override bool IsPostProcessing()
	{
		return base.IsPostProcessing();
	}

	public override void InitButtons(int stageNo)
	{
	}

	protected override void V_IconInfoOverride(ListIcon2 listIcon, int num)
	{
		//進化情報なかった
		var evo = CommonDataManager.Instance.GetEvolutionMaster(listIcon.M_CharaMasterID);
		// Units with no evolution master are marked as fully evolved.
		if(evo == null)
		{
			listIcon.InfoViewEvolutionEnd();
			return;
		}

		//進化素材がなかった
		List<int> evoIds = new List<int>();
		evoIds.Add(evo.baseId);
		evoIds.Add(evo.matId_1);
		evoIds.Add(evo.matId_2);
		evoIds.Add(evo.matId_3);
		evoIds.Add(evo.matId_4);
		evoIds.Add(evo.matId_5);
		evoIds.Remove(0);
		// Units whose material ids fail the owned-card check are marked and cannot be picked.
		if (!CommonDataManager.Instance.m_AllItemData.IsUsedCardList(evoIds))
		{
			//合成素材として選択することは出来ない
			listIcon.InfoViewNON_TEXT_2();
			return;
		}

		//弾いていないことが確認できたのでinfoなし
		listIcon.Info_OFF();
	}
	protected override void V_IconClick(ListIcon2 listIcon)
	{
		OnClickIcon(listIcon);
	}

	#region ■ 各ボタンの処理

	/// <summary>
	/// あれこれ
	/// </summary>
	/// <param name="listIcon"></param>
	public void OnClickIcon(ListIcon2 listIcon)
	{
		// A tap on a unit with no evolution master does nothing.
		var selectCard = CommonDataManager.Instance.GetEvolutionMaster(listIcon.M_CharaMasterID);
		if(selectCard == null)
		{
			return;//バグリくすだよ
		}
		List<CommonDataManager.cls_OneCardData> charaList = new List<CommonDataManager.cls_OneCardData>();
		charaList.Clear();
		// Collects every owned card by index, then removes the tapped card itself from the list.
		for (int i = 0; i < CommonDataManager.Instance.m_AllItemData.GetUsedCardCount(); i++)
		{
			string usedNo = CommonDataManager.Instance.GetUsedNo(i);
			charaList.Add(CommonDataManager.Instance.GetCardData_Use(usedNo));
		}

		charaList.Remove(CommonDataManager.Instance.GetCardData_Use(listIcon.M_UsedNo));
		//進化扱いで見栄えよくソートしてくべし

		//取得が最近のレアリティ昇順	 ※ソート権限はこっちが強い
		SortPotision(ref charaList,
			(x, y) => CommonDataManager.cls_OneCardData.CompareBy_GetCountr_OLD(x, y))
			;

		//お気に入りを下方へ移動　※次の権限
		SortPotision(ref charaList,
			(x, y) => CommonDataManager.cls_OneCardData.CompareBy_FAVORITE_rev(x, y))
			;

		//☆5デッキ、☆10デッキ、☆25デッキに使われてるやつらは(☆4、☆9の状態ですでに強化済み)
		//最下段に置く。他の素材が優先されてBASEに選ばれやすいように。
		//いわゆるアンチデッキ破壊処理。

		List<string> alSet = CommonDataManager.Instance.GetAllDeckSetUnitNoList();
		// Each deck unit found in the list is moved to the end, in the order of alSet. Example:
		// [A, B, C, D] with deck units C then A becomes [B, D, C, A].
		foreach(string card in alSet)
		{
			string n = card;
			var fCard = charaList.Find(a => a.M_UsedNo == n);
			if(fCard == null)
			{
				continue;
			}

			charaList.Remove(fCard);
			charaList.Add(fCard);
		}

		// The next menu receives the ordered list and the tapped icon before the screen switches.
		M_SubMenu_DECK2_UnitMix2_Menu.SetBaseUnit(charaList, listIcon);
		M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
	}
	#endregion
}
