/*
 * Shows the unit list without any click action. On PreProcess it sets the footer text, builds the
 * icons through the base class's AddItems coroutine, and, when that finishes, applies the stored
 * sort condition to the sort buttons. Icon info is turned off for every icon.
 */
using UnityEngine;

/// <summary>
/// サブメニュー ユニットリスト
/// </summary>
public class SubMenu_DECK4_UnitList : SubMenuIconListBase {

	protected override void Awake ()
	{
		base.Awake ();
	}
	
	protected override void Start ()
	{
		base.Start ();
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable ();

		
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
	}

	public override void V_MenuLink_ ()
	{
	}

	public override void PreProcess ()
	{
		base.PreProcess ();


		// FooterTextのセット
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset( FooterScroolText.TEXT_TAG._16_UNIT_LIST );


		


		// 表示リストの構築
		CoroutineManager.Start(AddItems(()=>
		{

			// ソート状態取得
			// 状態はコルーチンが終了していないとソートの条件指定用に残っていない。
			SystemButtonTextChange(SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.GetSortConditionFast());
			m_SortMenuSortPanel.Buttonsort();
			
		}));
		// Called right after the coroutine is started, not from its completion callback.
		FilterFunc();
		}


	public override void PostProcess ()
	{
		base.PostProcess();
	}

	public override void InitButtons (int stageNo)
	{
	}

	protected override void V_IconInfoOverride(ListIcon2 listIcon, int num)
	{
		listIcon.Info_OFF();
	}

	/// <summary>
	/// アイコンをクリックしたときに発生するイベント
	/// </summary>
	/// <param name="iconObj">クリック対象</param>
	public void OnClickIcon(ListIcon2 iconObj)
	{
	}

}
