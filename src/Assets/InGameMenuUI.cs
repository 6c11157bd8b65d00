/*
 * Toggles the in-game popup through its manager when the menu button is clicked.
 */
using UnityEngine;

public class InGameMenuUI : MonoBehaviour {
   public InGamePopupManager popupMan;

    void Start () {
	
	}
		
	public void OnClickButton_OpenMenu()
	{
		// Each click flips the popup's current open state.
		if ( popupMan.isOpen )
		{
			popupMan.ClosePopup();
		}
		else
		{
			popupMan.OpenPopup();
		}
	}
}
