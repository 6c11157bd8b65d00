/*
 * Shop menu handlers that set up GotchaTransitionManager and switch MainMenu to the rare or friend
 * draw submenu. The popup handlers first hide the popup through SendMessage. Instance is null
 * until this component's Start has run.
 */
using UnityEngine;
using System.Collections;

//---------------------------------------------
// ゲーム開始前ショップメニュー
//---------------------------------------------

[RequireComponent(typeof(PopupManager))]
public class SubMenu_ShopMenu : MonoBehaviour {
	
	public static SubMenu_ShopMenu Instance { get; private set; }

	/// <summary>
	/// StartCoroutine runs the code before the first yield at once, so Instance is set during Start
	/// itself.
	/// </summary>
	IEnumerator Init(){ 
		Instance = this;
		yield return null;

	}

	// Use this for initialization
	void Start () {
		StartCoroutine(Init());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//---[ メニュー：レア確定ガチャ ]----------------------
	public void OnClickButton_RareGotcha(){
		// The rare path resets times_gotcha to 1, while the friend path leaves it unchanged.
		GotchaTransitionManager.Instance.type = GotchaTransitionManager.GotchaType.Rare;
		GotchaTransitionManager.Instance.CalcTimeLeftGotcha ();
		GotchaTransitionManager.Instance.times_gotcha=1;
		LHDebug.LogError ("ガチャリセット");
		SubMenu_RareGotcha.Instance.Reset ();
		MainMenu.Instance.MenuChange(SubMenu_RareGotcha.Instance.gameObject);
	}
	//---[ メニュー：フレンド確定ガチャ ]----------------------
	public void OnClickButton_FriendGotcha(){
		GotchaTransitionManager.Instance.type = GotchaTransitionManager.GotchaType.Friend;
		GotchaTransitionManager.Instance.CalcTimeLeftGotcha ();
		SubMenu_FriendGotcha.Instance.Reset ();
		MainMenu.Instance.MenuChange(SubMenu_FriendGotcha.Instance.gameObject);
	}
//--------------------------------------------------------------------------
	//ポップアップから
	public void OnClickButton_GotoGotcha(){
		GotchaTransitionManager.Instance.times_gotcha = 1;
		// SendMessage calls HidePopup on every component of this GameObject that defines it;
		// RequireComponent guarantees a PopupManager is attached.
		SendMessage("HidePopup");
		SubMenu_FriendGotcha.Instance.Reset ();
		MainMenu.Instance.MenuChange(SubMenu_FriendGotcha.Instance.gameObject);
	}
	//ポップアップから
	public void OnClickButton_GotoGotcha_Many(){
		// Unlike OnClickButton_GotoGotcha, this does not reset times_gotcha, so whatever value the
		// caller set carries into the draw.
		SendMessage("HidePopup");
		SubMenu_FriendGotcha.Instance.Reset ();
		MainMenu.Instance.MenuChange(SubMenu_FriendGotcha.Instance.gameObject);
	}


}
