/*
 * Holds inspector-assigned label references for the RareGotcha popup and has no logic of its own.
 */
using UnityEngine;

public class PopupWindow_RareGotcha : MonoBehaviour 
{
	public UILabel label_numWebMoney;
	public UILabel label_button_oneGotcha;
	public UILabel label_button_manyGotcha;
}
