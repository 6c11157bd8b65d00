/*
 * Drives a pop-up that shows three description lines for a pressed item. DescriptionActive and
 * DescriptionNegative show or hide the panel and then run optional callbacks set through
 * SetDel_Active and SetDel_Negative. SetDescriptionText places the frame on the opposite vertical
 * side from the item's position before filling the labels.
 */
using UnityEngine;

/// <summary>
/// デッキ下もんが説明文章を表示するクラス
/// </summary>
public class DeckMomoItemDescription : MonoBehaviour {
    public delegate void ActDel();
    [SerializeField]
    public GameObject m_Frame;
    /// <summary>ステータステキスト１</summary>
    [SerializeField]
    public UILabel m_DescriptionText_1;
    /// <summary>ステータステキスト２</summary>
    [SerializeField]
    public UILabel m_DescriptionText_2;
    /// <summary>ステータステキスト３</summary>
    [SerializeField]
    public UILabel m_DescriptionText_3;

    /// <summary>          Active実行関数 デリゲート     </summary>
    private ActDel Del_Active;

    /// <summary>          Negative実行関数 デリゲート     </summary>
    private ActDel Del_Negative;

    // Use this for initialization
    void Awake() {
    }

    void Start () {
    }

    public void DescriptionActive()
    {
        this.gameObject.SetActive(true);
        // Both callbacks are optional; each runs only after the panel's visibility has already
        // changed.
        if(Del_Active!=null)
            Del_Active();
    }
    
    public void DescriptionNegative()
    {
        this.gameObject.SetActive(false );
        if (Del_Negative != null)
            Del_Negative();
    }
    
    public void SetDescriptionText(Vector3 pos ,string _text1, string _text2 , string _text3)
    {
        // The frame is centred horizontally each time, and only its vertical side is chosen.
        m_Frame.transform.SetLocalPosX(0);

        // Keeps the frame's distance and picks its side: a frame at y 120 with an item above zero
        // (pos.y 0.3) moves to −120, and with an item at or below zero it moves to +120.
        float posY = Mathf.Abs(m_Frame.transform.localPosition.y) * (pos.y>0 ? -1 : 1);
        m_Frame.transform.SetLocalPosY(posY);

        m_DescriptionText_1.text = _text1;
        m_DescriptionText_2.text = _text2;
        m_DescriptionText_3.text = _text3;
        
    }

    public void SetDel_Active(ActDel func)
    {
        Del_Active = func;
    }

    public void SetDel_Negative(ActDel func)
    {
        Del_Negative = func;
    }
}
