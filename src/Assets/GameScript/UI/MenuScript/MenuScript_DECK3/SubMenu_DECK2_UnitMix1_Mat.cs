/*
 * Lets the player choose material units to feed into a base unit, keeping their used numbers in an
 * ordered list whose size is capped by the number of marker objects. The mix top menu passes in
 * the base unit and current materials through SetBaseUnit. Each icon tap goes through OnClickIcon,
 * which toggles the entry, then moves the markers and recomputes the exp, money, count and level
 * labels. Every sort override re-runs MarkerChange, because a marker sits at its unit's index in
 * the filtered list. OnClickDecision sends the list to the next sub-menu's setMatrix and goes
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ★素材選びサブメニュー★ 2/2
/// </summary>
public class SubMenu_DECK2_UnitMix1_Mat : SubMenuIconListBase
{
	//合成ベース　キャラクター

	[SerializeField]
	private ListIcon2 m_BaseUnit;
	[SerializeField]
	private GameObject[] m_Marks;

	#region UI
	[SerializeField]
	private UILabel m_LV_Now;
	[SerializeField]
	private UILabel m_LV_New;
	[SerializeField]
	private UILabel m_ExpLabel;
	[SerializeField]
	private int m_money;
	[SerializeField]
	private UILabel m_moneyLabel;
	[SerializeField]
	private int m_count;
	[SerializeField]
	private UILabel m_countLabel;
	#endregion

	/// <summary>
	/// 合成素材に選ばれたやつらの Used No が入る
	/// </summary>
	[SerializeField] private List<string> m_SelectUsedNo = new List<string>();

	#region ■ Monobehaiviourあれこれ
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
		// Clears the selection and hides every marker when the component first starts.
		OnClickReset();
	}
	protected override void OnEnable()
	{
		base.OnEnable();
		//ステータスView終了時のコールバックを設定
		StetasView sv = StetasView.Instance;
		if(sv != null)
		{
			// Subscribing here and unsubscribing in OnDisable keeps the handler attached only
			// while this menu is enabled, so repeated enables do not stack it.
			sv.CloseEvent += StetasDisable;
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		//ステータスView終了時のコールバックを解除
		StetasView sv = StetasView.Instance;
		if(sv != null)
		{
			sv.CloseEvent -= StetasDisable;
		}
	}
	#endregion
	/// <summary>
	/// 戻るやつ。
	/// </summary>
	public override void V_MenuLink_()
	{
	}

	/// <summary>
	/// 前方処理
	/// </summary>
	public override void PreProcess()
	{
		base.PreProcess();

		//メニューフッターメッセージ変化
		FooterScroolText.Instance.Reset(FooterScroolText.TEXT_TAG._13_MIX_MAT);

		// AddItems runs as a coroutine, and the delegate fires once loading ends: the deck sort
		// (whose override also moves markers) is applied and the sort button text restored.
		// FilterFunc and ScrollView_ON below run at once, without waiting for it.
		CoroutineManager.Start(
			AddItems(
				//onComleat
				delegate
				{
					Buttonsort_0_Deck();
					SystemButtonTextChange(CommonDataManager.Instance.m_SystemData.GetSortConditionFast());											//ソートボタンの表示を元に戻す
					m_SortMenuSortPanel.Buttonsort();
				}
			)
		);

		FilterFunc();

		ScrollView_ON();

		IsTutorial = false;
		// At tutorial step UNIT_MIX_3 scrolling is locked, the step advances to UNIT_MIX_4, and
		// IsTutorial makes LabelUpdate show a cost of 0.
		if (MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_MIX_3")
		{
			IsTutorial = true;
			ScrollView_OFF();
			MenuTutorialControl.Instance.SetTutorial("UNIT_MIX_4");
		}
	}

	/// <summary>
	/// 後方処理
	/// </summary>
	public override void PostProcess()
	{
		base.PostProcess();
	}

	public override void InitButtons(int stageNo)
	{
	}

	/// <summary>
	/// Checks run in order (deck use, then base unit, then favorite), and the first match sets the
	/// info and returns, so each icon shows a single reason.
	/// </summary>
	protected override void V_IconInfoOverride(ListIcon2 listIcon, int num)
	{
		//このコンテンツの中で使用中のユニットは弾かれる
		for (int deckIndex = 0; deckIndex < CommonDataManager.M_OWNED_5DECK_MAX; deckIndex++)
		{
			//デッキ番
			List<string> unitNoList = CommonDataManager.Instance.GetUseNo_5cards(deckIndex);

			foreach (string unitNo in unitNoList)
			{
				//フィルター掛けたリスト
				if (m_cardListOut[num].M_UsedNo == unitNo)
				{
					//合成素材として選択することは出来ない
					listIcon.InfoViewUsedNow();
					return;
				}
			}
		}

		// The current base unit cannot also be chosen as its own material.
		if (m_BaseUnit != null && m_cardListOut[num].M_UsedNo == m_BaseUnit.M_UsedNo)
		{
			//ベースに選択済み
			listIcon.InfoViewSelectBase();
			return;
		}


		//お気に入りだった場合、素材選択は不可能
		if (m_cardListOut[num].m_FavoriteCheck)
		{
			//お気に入り判定
			listIcon.InfoViewFavorite();
			//素材になってるのに、ステ挙げる用で開かれる対策に、お気に入りマーク入れた時は、ここでまた素材の追加削除処理行う。
			OnClickIcon(listIcon);
			return;
		}


		//弾いていないことが確認できたのでinfoなし
		listIcon.Info_OFF();
	}

	protected override void V_IconClick(ListIcon2 listIcon)
	{
		OnClickIcon(listIcon);

		// Tutorial steps 4 to 6 keep scrolling off after each tap, and once three or more
		// materials are chosen the step moves to UNIT_MIX_7.
		switch (MenuTutorialControl.Instance.M_RevMasterTag)
		{
			case "UNIT_MIX_4":
			case "UNIT_MIX_5":
			case "UNIT_MIX_6":
				ScrollView_OFF();
				if (m_SelectUsedNo.Count >= 3)
				{
					MenuTutorialControl.Instance.SetTutorial("UNIT_MIX_7");
				}
				break;
		}
	}

	public override void Buttonsort_5_Element()
	{
		// Sorting changes the indices in m_cardListOut, so the markers are moved again after every
		// base sort.
		base.Buttonsort_5_Element();		MarkerChange();
	}
	public override void Buttonsort_2_Rare()
	{
		base.Buttonsort_2_Rare();		MarkerChange();
	}
	public override void Buttonsort_1_GetOrder()
	{
		base.Buttonsort_1_GetOrder();		MarkerChange();
	}
	public override void Buttonsort_3_Cost()
	{
		base.Buttonsort_3_Cost();		MarkerChange();
	}
	public override void Buttonsort_6_Type()
	{
		base.Buttonsort_6_Type();		MarkerChange();
	}
	public override void Buttonsort_4_Level()
	{
		base.Buttonsort_4_Level();		MarkerChange();
	}
	public override void Buttonsort_11_Plus_Value()
	{
		base.Buttonsort_11_Plus_Value();		MarkerChange();
	}
	public override void Buttonsort_7_HP()
	{
		base.Buttonsort_7_HP();		MarkerChange();
	}
	public override void Buttonsort_8_Attack()
	{
		base.Buttonsort_8_Attack();		MarkerChange();
	}
	public override void Buttonsort_9_SkillPower()
	{
		base.Buttonsort_9_SkillPower();		MarkerChange();
	}
	public override void Buttonsort_12_Favorite()
	{
		base.Buttonsort_12_Favorite();		MarkerChange();
	}
	public override void Buttonsort_13_SaleValue()
	{
		base.Buttonsort_13_SaleValue();		MarkerChange();
	}
	public override void Buttonsort_0_ID()
	{
		base.Buttonsort_0_ID();		MarkerChange();
	}
	public override void Buttonsort_0_Deck()
	{
		base.Buttonsort_0_Deck();		MarkerChange();
	}

	/// <summary>
	/// 合成ベースユニットを受け取って、内部で保持する。
	/// 同時に合成素材情報も受け取る
	/// </summary>
	/// <param name="unit"></param>
	public void SetBaseUnit(ListIcon2 unit, List<string> unitList)
	{
		m_BaseUnit = unit;
		//素材情報を上書きしてビューを更新
		m_SelectUsedNo = new List<string>(unitList);

		//マーカーの位置情報もビューで2度書きしないように更新作業は内部でまとめてやる
		MarkerChange();

		LabelUpdate();
	}

	/// <summary>
	/// Toggles the tapped unit. With 5 markers and 5 chosen, tapping a sixth unit returns at once
	/// and nothing is redrawn. After a toggle, a unit that has any info shown or a favorite check
	/// is removed again, so it can never stay selected.
	/// </summary>
	public void OnClickIcon(ListIcon2 iconObj)
	{
		//タップしたアイコンの使用番号(UsedNo)を取得
		ListIcon2 icon = iconObj;
		//m_SelectUsedNo を削除・追加・はみ出し防止などの操作をする
		if (m_SelectUsedNo.Contains(icon.M_UsedNo))
		{
			//既に選択済みなら選択解除
			m_SelectUsedNo.Remove(icon.M_UsedNo);
		}
		else
		{
			//選択しようとしているが、数的にはみ出していたら処理終了
			if(m_SelectUsedNo.Count >= m_Marks.Length)
			{
				//処理終了
				return;
			}
			//新規選択なら追加
			m_SelectUsedNo.Add(icon.M_UsedNo);
		}

		//インフォに何か表示がある場合、合成の材料には使えないので、強制解除をかける
		if (icon.M_infoType != ListIcon2.e_INFO_TYPE.NON)
		{
			m_SelectUsedNo.Remove(icon.M_UsedNo);
		}

		//お気に入りチェックが入っている場合も解除
		if (icon.FavoriteCheck)
		{
			m_SelectUsedNo.Remove(icon.M_UsedNo);
		}

		//マーカーの位置情報もビューで2度書きしないように更新作業は内部でまとめてやる
		MarkerChange();

		LabelUpdate();
	}

	/// <summary>
	/// マーカー群の座標を現在の配置に合わせて更新する
	/// </summary>
	private void MarkerChange()
	{
		// Marker i goes to the list slot of the i-th selected unit. Example: with 2 selected and 5
		// markers, markers 2 to 4 are hidden. A selected unit filtered out of view (index -1)
		// stays selected, but its marker is hidden.
		for (int i = 0; i < m_Marks.Length; i++)
		{
			if(m_SelectUsedNo.Count <= i)
			{
				m_Marks[i].SetActive(false);
			}else{
				int index = m_cardListOut.FindIndex(n => n.M_UsedNo == m_SelectUsedNo[i]);
				if (index == -1)
				{
					m_Marks[i].SetActive(false);
					continue;
				}
				ObjectSetPotision(m_Marks[i], COL_SIZE, index);

				m_Marks[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// ラベル更新
	/// </summary>
	private void LabelUpdate()
	{
		int exp = 0;
		int money = 0;

		// Both totals are computed from the base unit and the whole current selection.
		exp = CommonDataManager.Instance.Calc_Mix1_Exp(m_BaseUnit, m_SelectUsedNo);
		money = CommonDataManager.Instance.Calc_Mix1_Money(m_BaseUnit, m_SelectUsedNo);

		SetExp(exp);

		// The tutorial always shows a cost of 0, whatever the calculated money is.
		if (IsTutorial)
		{
			SetMoney(0);
		}else{
			SetMoney(money);
		}

		SetCount();
		SetLv(exp);
	}

	/// <summary>
	/// リセット処理
	/// </summary>
	public void OnClickReset()
	{
		// Zeros the exp, money and count labels, but leaves the level labels as they were.
		m_SelectUsedNo.Clear();
		SetExp(0);
		SetMoney(0);
		SetCount();

		foreach (GameObject marker in m_Marks)
		{
			marker.SetActive(false);
		}
	}

	/// <summary>
	/// 素材の決定
	/// </summary>
	public void OnClickDecision()
	{
		//次のメニューに素材番号を送信
		m_NextSubMenu.gameObject.GetComponent<SubMenu_DECK2_UnitMix1_Menu>().setMatrix(m_SelectUsedNo);

		//先行メニューに戻る
		M_MainMenu.BackMenu();
	}

	private void SetExp(int exp)
	{
		m_ExpLabel.text = exp.ToString();
	}

	private void SetMoney(int money)
	{
		m_money = money;
		m_moneyLabel.text = m_money.ToString();
	}

	private void SetCount()
	{
		// The format right-aligns the count in three characters, so 7 becomes "  7".
		m_countLabel.text = string.Format("{0,3}", m_SelectUsedNo.Count);
	}

	private void SetLv(int _Exp)
	{
		// The new level comes from the base unit's current exp plus the added exp, so the value
		// read on the next line is overwritten. Each label shows the mix_Max text once its level
		// is at or above the maximum.
		CommonDataManager.cls_OneCardData data = m_BaseUnit.M_charaDATA;
		int nowLv = data.M_LV;
		nowLv = data.ExpToLv(data.M_exp + _Exp);

		m_LV_Now.text = (data.Is_Max_LV()) ? Localization.Get("mix_Max") : data.M_LV.ToString();
		m_LV_New.text = (data.M_MaxLV <= nowLv) ? Localization.Get("mix_Max") : nowLv.ToString();
	}

	public void StetasDisable(ListIcon2 icon)
	{
		// If the status view closed after the unit was made a favorite, OnClickIcon drops it from
		// the selection. For an unselected unit, the add is undone by the favorite check. Icon
		// positions are re-sorted in either case.
		if(icon.FavoriteCheck)
		{
			//合成素材に使わないように強制取り外し
			OnClickIcon(icon);
		}

		SrotIconPosition_();
	}

}
