/*
 * A popup with either one action button or a yes and no pair, used for shop results and errors.
 * Callers pick a mode with showWindow or showTwoBtnWindow, then register delegates that a button
 * press runs before the close animation destroys the object. IsBtnLock blocks further presses once
 * closing has begun, and IsMenuBackLock decides whether enabling and disabling the popup turns
 * MainMenu's back action off and on.
 */
using UnityEngine;
using System.Collections;
using System;

public class ShopResultPopupWindow : MonoBehaviour {

	protected PushActBtnDel cb_PushActBtnDel = null;
	protected PushActBtnDel m_yes_del = null;
	protected PushActBtnDel m_no_del = null;

	public UILabel m_TitleLabel;
	public UILabel m_MainText;
	public UIButton m_ActBtn;
	public UILabel m_ActBtnText;
	public bool m_IsInGame;

	[SerializeField] protected GameObject m_TwoBtnParent;
	[SerializeField] protected UIButton m_YesBtn;
	[SerializeField] protected UIButton m_NoBtn;
	[SerializeField] protected UILabel m_YesBtnText;
	[SerializeField] protected UILabel m_NoBtnText;

	[SerializeField] protected Animator m_Animator;

	protected bool IsBtnLock = false;
	public bool IsMenuBackLock{ get; set; }

	protected void Start() {
	}

	/// <summary>
	/// Only popups shown with the back lock turn the main menu's back action off while enabled and
	/// back on when disabled.
	/// </summary>
	protected void OnEnable(){
		if( MainMenu.Instance != null && IsMenuBackLock ){
			MainMenu.Instance.M_BackEneable = false;
		}
	}
	protected void OnDisable(){
		if( MainMenu.Instance != null && IsMenuBackLock ){
			MainMenu.Instance.M_BackEneable = true;
		}
	}

	// ボタンを押した時に呼ぶデリゲートを生成
	public void setActBtnDel(PushActBtnDel del){
		cb_PushActBtnDel = del;
	}

	public int Depth{
		set{
			this.GetComponent<UIPanel>().depth = value;
		}
	}

	// single
	public void showWindow(string title, string main_text, string btn_text = "", bool back_lock = true) {
		m_TitleLabel.text = title;
		m_MainText.text = main_text;
		this.IsMenuBackLock = back_lock;

		// 1btn版
		m_ActBtn.gameObject.SetActive( true );
		m_TwoBtnParent.SetActive( false );

		if( InGameManager.Instance != null ){
			LHDebug.LogWarning("### showWindow InGameManager ");
			m_ActBtn.gameObject.layer = LayerMask.NameToLayer("Effect");
		}else{
			LHDebug.LogWarning("### showWindow InGameManager NULL");
			m_ActBtn.gameObject.layer = LayerMask.NameToLayer("UGUI");
		}

		if( string.IsNullOrEmpty(btn_text) ) {
			btn_text = "OK";
		}
		m_ActBtnText.text = btn_text;

		IsBtnLock = false;
	}

	// two
	public void showTwoBtnWindow(string title, string main_text, PushActBtnDel yes = null, PushActBtnDel no = null, bool reverse = false){

		m_yes_del = yes;
		m_no_del = no;

		m_TitleLabel.text = title;
		m_MainText.text = main_text;

		// 2btn版
		m_ActBtn.gameObject.SetActive( false );
		m_TwoBtnParent.SetActive( true );

		// 文言とボタンを逆に
		m_YesBtnText.text = "はい";
		m_NoBtnText.text = "いいえ";

		if( reverse ){
			Vector3 pos = m_YesBtn.gameObject.transform.localPosition;
			m_YesBtn.gameObject.transform.localPosition = m_NoBtn.gameObject.transform.localPosition;
			m_NoBtn.gameObject.transform.localPosition = pos;
		}

		IsBtnLock = false;
	}

	// ウィンドウを破棄する
	public IEnumerator windowDestroy(){
		IsBtnLock = true;
		yield return StartCoroutine( Play(this.m_Animator, "Close", ()=>{ _windowDestroy(); }));

	}
	protected void _windowDestroy(){
		NGUITools.Destroy(this.gameObject);
	}

	public void windowDestroyFast(){
		_windowDestroy();
	}

	// OKボタンを押された時に呼ばれる
	public void pushActBtn(){
		if( IsBtnLock ){ return; }
		if( cb_PushActBtnDel != null ){
			cb_PushActBtnDel();
		}
		// 破棄
		StartCoroutine( windowDestroy() );
	}

	// はい
	public void pushYesBtn(){
		if( IsBtnLock ){ return; }
		if( m_yes_del != null ){
			m_yes_del();
		}
		StartCoroutine( windowDestroy() );
	}

	// いいえ
	public void pushNoBtn(){
		if( IsBtnLock ){ return; }
		if( m_no_del != null ){
			m_no_del();
		}
		// チュートリアル中なら閉じない
		if( InGameTutorialManager.Instance != null && InGameTutorialManager.Instance.isTutorial ){ return; }
		StartCoroutine( windowDestroy() );
	}

	// アニメーション制御
	public IEnumerator Play(Animator animator, string pathName, Action endEvent, int layer = 0, float normalizedTime = 0)
	{
		var prevState = animator.GetCurrentAnimatorStateInfo(layer);
		animator.Play(pathName, layer, normalizedTime);
		
		animator.speed = 0f;
		while (prevState.nameHash == animator.GetCurrentAnimatorStateInfo(layer).nameHash)
			yield return null;
		
		animator.speed = 1f;
		while (animator.GetCurrentAnimatorStateInfo(layer).normalizedTime < 1f)
			yield return null;
		
		endEvent();
	}


	[ContextMenu("OpenTest")]
	public void OpenTest(){
		StartCoroutine( Play(this.m_Animator, "Open", ()=>{ LHDebug.LogWarning("Open End call"); }) );
	}

	[ContextMenu("CloseTest")]
	public void CloseTest(){
		StartCoroutine( Play(this.m_Animator, "Close", ()=>{ LHDebug.LogWarning("Call End Del"); this.windowDestroy(); }) );
	}

	public enum BtnMode{
		Single,
		Double,
	}

	public delegate void PushActBtnDel();
}
