/*
 * Opens and closes a deck status panel with a scale tween and records which windmill number it
 * currently shows. RuneStatusON plays the tween forward and stores the number, and RuneStatusOFF
 * plays it in reverse.
 */
using UnityEngine;

/// <summary>
/// デッキのパネル管理系のスクリプト。
/// </summary>
public class DeckRuneStatus : MonoBehaviour
{
    /// <summary>風車名　</summary>
    [SerializeField]
    private UILabel m_WindMillName;
    // 元の余力
    [SerializeField]
    private UILabel[] m_onePowLabel;
    // 現在の余力
    [SerializeField]
    private UILabel[] m_onePowLabe_Value;
    // セット効果
    [SerializeField]
    private UILabel[] m_setPowLabel;
    // セット効果値
    [SerializeField]
    private UILabel[] m_setPowLabe_Value;

	//現在表示している風着のNo.
	public int m_windNo;

    [SerializeField]  //展開用アニメーション
    private TweenScale m_TweenScale;




	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
	
	}

	private void SetData(int deckNo ,int windmillNo)
    {
    }

    public void RuneStatusON(int windmillNo)
    {
        m_TweenScale.PlayForward();
        // Stores the number before SetData so the panel's public field already names the windmill
        // shown.
        m_windNo = windmillNo;
        SetData(m_windNo, windmillNo);

    }

    
    public void RuneStatusOFF()
    {
        // Only reverses the tween; m_windNo keeps the last number shown.
        m_TweenScale.PlayReverse();
    }
}
