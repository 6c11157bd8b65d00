/*
 * Shows tutorial text over a background sprite. Setting Depth puts the text one layer above the
 * background, so depth 5 gives the text depth 6.
 */
using UnityEngine;

public class TutorialTextWindow : MonoBehaviour
{
    [SerializeField]
    private UISprite m_WinBG;
    [SerializeField]
    private UILabel m_Text;

	// Use this for initialization
	void Awake () 
	{

	}
	
	void Start () 
	{
	
	}
	
	public void setData(string text, int depth = 0)
	{
		m_Text.text = text;
		Depth = depth;
	}
	
	public int Depth
	{
		set{
			m_WinBG.depth = value;
			m_Text.depth = value+1;
		}
	}
}
