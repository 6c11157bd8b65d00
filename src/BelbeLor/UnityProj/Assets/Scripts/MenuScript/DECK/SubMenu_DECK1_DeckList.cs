/*
 * Shows the deck list submenu for deck editing and hands a chosen deck slot to the unit-swap
 * submenu. PreProcess resets the footer text, sends a view event and enables scrolling. MenuInEnd
 * and PostProcess move the tutorial forward at progress 12 or 13. At the end of the tutorial,
 * IsPostProcessing stays true until the server confirms the update. V_SetChangeBeforChara gives
 * the clicked icon to SubMenu_DECK1_UnitList and then switches menus. FmameChange redraws the
 * frame colour of every ListIconDeck child.
 */
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

/// <summary>
/// デッキ編成→現在のデッキリストサブメニュー
/// </summary>
public class SubMenu_DECK1_DeckList : SubMenu_DECK
{
	[SerializeField]
	private SubMenu_DECK1_UnitList m_SubMenu_UnitList;
	private ListIconDeck[] IcomList;
	bool TutorialConnect;

	#region プロパティ
	//---------------------------------------------
	public SubMenu_DECK1_UnitList M_SubMenu_UnitList
	{
		get
		{
			// If the inspector left this unset, it is looked up on the next submenu's GameObject
			// and then cached.
			if(m_SubMenu_UnitList == null)
			{
				m_SubMenu_UnitList = m_NextSubMenu.GetComponent<SubMenu_DECK1_UnitList >();
			}

LHDebug.Log("m_SubMenu_UnitList : " + m_SubMenu_UnitList);

			return m_SubMenu_UnitList;
		}
	}
	#endregion

	#region unit button config
	private static Dictionary<string, int> aps;
	#endregion

	#region MonoBehaviour methods

	protected override void Awake() { base.Awake(); }

	protected override void Start() {	base.Start();	}

	protected override void OnEnable() { base.OnEnable(); }

	#endregion

	public override void PreProcess()
	{
		base.PreProcess();
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._09_DECK_EDIT);
		KpiSendWrapper.SendEvent("VIEW_UNIT_HOME");
		this.ScrollView_ON();

	}

	public override void MenuInEnd()
	{
		// Runs only at tutorial progress 12 or 13, and locks scrolling so the tutorial step
		// controls input.
		if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 12 ||
			SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 13)
		{

			ScrollView_OFF();
			// UNIT_CHANGE_4 is set by the unit list after a pick, so returning here moves on to
			// UNIT_CHANGE_5; any other tag starts UNIT_CHANGE_2.
			switch (SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag)
			{
				default:
					SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("UNIT_CHANGE_2");
					break;

				case "UNIT_CHANGE_4":
					SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("UNIT_CHANGE_5");
					break;
			}
		}
	}

	public override void PostProcess()
	{
		base.PostProcess();
		// Set to true first, so post-processing counts as finished unless the tutorial-end request
		// below is started.
		TutorialConnect = true;

		if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress == 13 &&
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.M_RevMasterTag == "UNIT_CHANGE_5")
		{
			// Cleared while the end-of-tutorial request is pending; IsPostProcessing reports busy
			// until its callback sets the flag again.
			TutorialConnect = false;
			SingletonMonoBehaviour<MenuTutorialControl>.Instance.EndTutorial();
			NwCmdTutorialUpdate.TutorialUpdate(NwCmdTutorialUpdate.PROGRES._END, () =>
				{
					TutorialConnect = true;
				}, null);
		}
	}

	public override bool IsPostProcessing()
	{
		return !TutorialConnect;
	}


	#region "virtual"
	protected override void V_FriendDataChange(int deck_cnt, int card_cnt) { }

	protected override void V_SetChangeBeforChara(UnitDeck deck, ListIcon2 icon)
	{
		// The icon and the initial slot must reach the unit list before MenuChange, because its
		// PreProcess reads that selection.
		M_SubMenu_UnitList.M_selectCard_BeforIcon = icon;
		M_SubMenu_UnitList.SetCharaIconInit(icon.M_UsedNo);
		this.M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
	}

	#endregion


	public void FmameChange()
	{
		FrameUpDate();
	}

	// デッキステータスの枠色更新（ボタン変動時に行う）
	private void FrameUpDate()
	{
		// The child list is gathered once and cached, so icons added later are not refreshed.
		if (IcomList == null){IcomList = GetComponentsInChildren<ListIconDeck>();}
		foreach(var v in IcomList) 
		{ 
			if(v){
				ListIconDeck  child = v as ListIconDeck;

				if (child) {
					child.FrameChange();
				}
			}
		}
	}
}
