/*
 * A single-label message window: setWindow writes the text, and Depth sets the draw order of the
 * UIPanel on the same GameObject.
 */
using UnityEngine;

public class EmptyTextWindow : MonoBehaviour
{
	[SerializeField]
	UILabel			m_MainText			= null;

	/*プロパティ***************************************************************/

	public int Depth
	{
		// Requires a UIPanel on this GameObject.
		set{ GetComponent<UIPanel>().depth = value; }
	}


	/*イベント*****************************************************/
	private void Awake()
	{
	}
	private void Start()
	{
	}
	/*************************************************************end*Event*/


	/*ダイレクト******************************************************/

	public void setWindow( string text )
	{
		m_MainText.text	= text;
	}
	/*****************************************************end*direct*/
}
