/*
 * Shows a debug panel and hides the sub-menu buttons while it is open, then reverses both on
 * close.
 */
using UnityEngine;


public class InGameButtonOpenDebug : MonoBehaviour {

	public GameObject uiDebug;
	public GameObject subMenus; // ポーズ・本体に戻るボタンなど
	/// <summary>
	/// Guards both methods, so a repeated open or close call does nothing.
	/// </summary>
	private bool isOpen = false;

	void Start () {

		if(uiDebug != null) uiDebug.SetActive(false);

	}

	public void OpenDebugWindow() {
		if(!this.isOpen) {
			this.isOpen = true;
			LHDebug.LogWarning("OpenDebugWindow");
			uiDebug.SetActive(true);
			uiDebug.transform.position = Vector3.zero;

			subMenus.SetActive(false);
		}
	}

	public void CloseDebugWindow(){
		if(this.isOpen) {
			this.isOpen = false;
			LHDebug.LogWarning("CloseDebugWindow");
			uiDebug.SetActive(false);

			subMenus.SetActive(true);
		}
	}
}
