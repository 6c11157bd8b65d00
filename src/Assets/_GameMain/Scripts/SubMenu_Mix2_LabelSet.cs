/*
 * Fills three labels that compare a value before and after an upgrade. NonState puts the localized
 * "none" text in both value labels. EvolutionUpdate writes both numbers plus a difference label,
 * and Init hides the difference label. Each localized string is looked up again on every property
 * read.
 */
using UnityEngine;

public class SubMenu_Mix2_LabelSet : MonoBehaviour 
{
    #region ローカライズ文字列参照系
    private string mix_Pred_3
    {
        get { return Localization.Get("mix_Pred_3"); }
    }
    private string mix_Add_3
    {
        get { return Localization.Get("mix_Add_3"); }
    }
    private string mix_Dec_3
    {
        get { return Localization.Get("mix_Dec_3"); }
    }
    private string mix_Pred_5
    {
        get { return Localization.Get("mix_Pred_5"); }
    }
    private string mix_Add_5
    {
        get { return Localization.Get("mix_Add_5"); }
    }
    private string mix_Dec_5
    {
        get { return Localization.Get("mix_Dec_5"); }
    }
    private string mix_Non
    {
        get { return Localization.Get("mix_Non"); }
    }
    #endregion

    [SerializeField]
    public UILabel m_BaseLabel;// 現在のスキル名表記
    [SerializeField]
    public UILabel m_AfterLabel; //進化後スキル名表記
    int m_Befor;      // 事前計算
    [SerializeField]
    public UILabel m_DiffLabel;  // 差分のパーセント表記

    /// <summary>
    /// 事前セット(ステアップグレード後のステータス計算用)
    /// </summary>
    public int M_Befor
    {
        // Only a setter exists; it stores the value and shows it at once in the after label, not
        // the base label.
        set
        {
            m_Befor = value;
            this.m_AfterLabel.text = m_Befor.ToString();
        }
    }
    #region MonoBehaviourメソッド
    // Use this for initialization
    void Awake () 
	{
	
	}
    #endregion //MonoBehaviourメソッド

    #region パブリックメソッド
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        m_DiffLabel.gameObject.SetActive(false);
    }
    /// <summary> 
    /// 進化情報なしの時
    /// </summary>
    public void NonState()
    {
        var _label = mix_Non;
        this.m_BaseLabel.text = _label;
        m_AfterLabel.text = _label;
        m_DiffLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 進化情報アップデート
    /// </summary>
    public void EvolutionUpdate(int _base, int _after)
    {
        m_BaseLabel. text = _base.ToString();
        m_AfterLabel.text = _after.ToString();

        int _diff = _after - _base;
        // A drop uses mix_Dec_5 and a rise or no change uses mix_Add_5, formatted with the
        // absolute gap: base 120 and after 100 give mix_Dec_5 with 20.
        string _label = ( _diff < 0 ) ? mix_Dec_5 : mix_Add_5;
        m_DiffLabel.text = string.Format(_label, Mathf.Abs(_diff));
        // Equal values hide the difference label, so the mix_Add_5 text chosen for a zero gap is
        // never shown.
        m_DiffLabel.gameObject.SetActive( _after != _base );
    }

    #endregion //パブリックメソッド
}
