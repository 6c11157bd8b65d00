/*
 * An event sub-menu that shows no list. Its button setup only clears old buttons. Awake and
 * PreProcess each register SubMenu_ADV1_Area as the reserved transition target, and PreProcess
 * does so before its base processing runs.
 */
using UnityEngine;

public class SubMenu_ADV5_Event : SubMenuBase
{
	public SubMenu_ADV5_Event()
	{
	}
	
	// ===========================================================
	//	Unity Function
	// ===========================================================
	protected override void Awake()
	{
		base.Awake();

		InitButtons(0);

		// 遷移予約リスト登録
		MenuLink<SubMenu_ADV1_Area>();
	}
	
	protected override void Start()
	{
		base.Start();
	}	

	// ===========================================================
	//	Init/Update Function
	// ===========================================================

	/** ボタンの生成 */
	public override void InitButtons(int stageNo)
	{
		// Clears any buttons left from an earlier build. Nothing is created afterwards, so the
		// grid stays empty and SelectButton has no rows to respond to.
		DereatBtns();
	}	

	// ===========================================================
	/*
		遷移前処理 */
	// ===========================================================
	public override void PreProcess()
	{
		// 遷移予約リスト登録
		MenuLink<SubMenu_ADV1_Area>();

		base.PreProcess();
	}
		
	// ===========================================================
	/*
		遷移後処理 */
	// ===========================================================
	public override void PostProcess()
	{
		base.PostProcess();
	}

	/* プッシュボタン関数 */
	public override void SelectButton(GameObject obj)
	{}

	/* OK */
	private void ActionYES()
	{
	}

	/* NO */
	private void ActionNo()
	{
		LHDebug.Log("ActionNo");
	}


		
}
