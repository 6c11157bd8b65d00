/*
 * Drives the menu tutorial overlay as a singleton. A row of TutorialTextMaster is chosen by list
 * position or by tag. Applying it shows the pane, opens the status bubbles, and places the text,
 * three cursor arrows and a four-sprite touch guard, then sets IsOpen. ViewOff reverses most of
 * this, and Start calls it through the singleton instance so the overlay begins hidden. The last
 * applied row is kept so its id and tag can be read back, and EndTutorial applies row 0 before
 * hiding everything.
 */
using UnityEngine;

public class MenuTutorialControl : SingletonMonoBehaviour <MenuTutorialControl> 
{
    /// <summary>
    /// タグ名　主にマスターとの繋ぎに使用
    /// </summary>
    public struct TAG
    {
        /// <summary>
        /// SetTutorial(string) compares these against the master's Tag with ==, so spelling and
        /// case must match a row exactly.
        /// </summary>
        public const string UNIT_CHANGE_1  = "UNIT_CHANGE_1";
        public const string UNIT_CHANGE_2  = "UNIT_CHANGE_2";
        public const string UNIT_CHANGE_3  = "UNIT_CHANGE_3";
        public const string UNIT_CHANGE_4  = "UNIT_CHANGE_4";
        public const string UNIT_CHANGE_5  = "UNIT_CHANGE_5";

        public const string UNIT_MIX_1     = "UNIT_MIX_1";
        public const string UNIT_MIX_2     = "UNIT_MIX_2";
        public const string UNIT_MIX_3     = "UNIT_MIX_3";
        public const string UNIT_MIX_4     = "UNIT_MIX_4";
        public const string UNIT_MIX_5     = "UNIT_MIX_5";
        public const string UNIT_MIX_6     = "UNIT_MIX_6";
        public const string UNIT_MIX_7     = "UNIT_MIX_7";
        public const string UNIT_MIX_8     = "UNIT_MIX_8";
        public const string UNIT_MIX_9     = "UNIT_MIX_9";
        public const string UNIT_MIX_10    = "UNIT_MIX_10";
        public const string UNIT_MIX_11    = "UNIT_MIX_11";

        public const string QUEST_SELECT_1 = "QUEST_SELECT_1";
        public const string QUEST_SELECT_2 = "QUEST_SELECT_2";
        public const string QUEST_SELECT_3 = "QUEST_SELECT_3";
        public const string QUEST_SELECT_4 = "QUEST_SELECT_4";

        public const string GACHA_PLAY_1   = "GACHA_PLAY_1";
        public const string GACHA_PLAY_2   = "GACHA_PLAY_2";
        public const string GACHA_PLAY_3   = "GACHA_PLAY_3";
        public const string GACHA_PLAY_4   = "GACHA_PLAY_4";

        public const string PLAYMODE_1     = "PLAYMODE_1";

        public const string QUEST_SELECT_5 = "QUEST_SELECT_5";

        public const string UNIT_EVOL_1    = "UNIT_EVOL_1";
        public const string UNIT_EVOL_2    = "UNIT_EVOL_2";
        public const string UNIT_EVOL_3    = "UNIT_EVOL_3";
        public const string UNIT_EVOL_4    = "UNIT_EVOL_4";
        public const string UNIT_EVOL_5    = "UNIT_EVOL_5";
        public const string UNIT_EVOL_6    = "UNIT_EVOL_6";	
    }

    [SerializeField]
    private UILabel         m_TutorialText;
	/// <summary>
	/// The three cursors map to the master's Cursor1, Cursor2 and Cursor3 columns in that order.
	/// </summary>
	public MenuTutorialCursor m_CursorArow_1;
	public MenuTutorialCursor m_CursorArow_2;
	public MenuTutorialCursor m_CursorArow_3;

    /// <summary>
    /// Parent of the four guard sprites; SetTutorial toggles it from TouchGuard and moves each
    /// sprite to a corner of TouchRect.
    /// </summary>
    public GameObject m_TouchScreen;
    public UISprite m_TouchScreen_U;
    public UISprite m_TouchScreen_D;
    public UISprite m_TouchScreen_L;
    public UISprite m_TouchScreen_R;

    /// <summary>Master予約IDをセットしただけのstaticてきな＞＜</summary>
    private TutorialTextMaster.Param m_RevMaster;

    // プロパティ
    public bool IsTouchScrenActive
    {
        // Reads activeSelf, the object's own flag, so it can report true while a parent is
        // inactive.
        get { return m_TouchScreen.activeSelf; }
        set { m_TouchScreen.SetActive(value); }
    }


    public int M_RevMasterId
    {
        // Reports 0 until some row has been applied.
        get { return ( m_RevMaster == null ) ? 0 : m_RevMaster.id; }
    }
    public string M_RevMasterTag
    {
        get { return ( m_RevMaster == null ) ? string.Empty : m_RevMaster.Tag; }
    }
    public bool IsOpen { get; private set; }

    void Awake()
    {
		// Moves the singleton instance's object to the world origin when it wakes.
		SingletonMonoBehaviour<MenuTutorialControl>.Instance.gameObject.transform.position = Vector3.zero;
    }

    void Start()
    {
        SingletonMonoBehaviour<MenuTutorialControl>.Instance.ViewOff();
    }

    public void SetTutorial(int No)
    {
        // No is a position in the param list, not a row id, so it must be inside the list's range;
        // the null check only catches a null entry at that position.
        var _master = DataLoader.GetMasterData<TutorialTextMaster>().param[No];
        if( _master == null )
        {
            Debug.LogWarning("No:" + No + " is NotMath TutorialTextMaster");
            return;
        }

        SetTutorial(_master);
    }

    public void SetTutorial(string tag)
    {
        // Find returns the first row whose Tag equals tag, or null when none does.
        var _master = DataLoader.GetMasterData<TutorialTextMaster>().param.Find( n => n.Tag == tag );
        if( _master == null )
        {
            Debug.LogWarning("tag:" + tag + " is NotMath TutorialTextMaster");
            return;
        }

        SetTutorial(_master);
    }

    /// <summary>
    /// チュートリアル文章をセット
    /// </summary>
    private void SetTutorial(TutorialTextMaster.Param _master)
    {
        // Kept so M_RevMasterId and M_RevMasterTag can report the row last applied.
        m_RevMaster = _master;

        // チュートリアルペインを表示
        gameObject.SetActive(true);
        // 吹き出しも表示
        if( StetasView.Instance != null )
            StetasView.Instance.IsOpen = true;
        // Each bubble is opened only when its singleton instance exists.
        if( StetasMomonga.Instance != null )
            StetasMomonga.Instance.IsOpen = true;

        // テキストデータなしの場合はテキスト非表示
        if( _master.Text == string.Empty ){
            // An empty Text hides the label and leaves its previous position and text in place.
            m_TutorialText.gameObject.SetActive(false);
        }else{
            m_TutorialText.gameObject.SetActive(true);
            // 位置をセット
            m_TutorialText.transform.localPosition = new Vector3(_master.PosX, _master.PosY, 0);
            // テキストデータセット
            m_TutorialText.text = _master.Text;
        }

        // カーソル矢印なしなら非表示
        m_CursorArow_1.SetCursor( _master.Cursor1_Pos, _master.Cursor1_R);
        // SetCursor activates each cursor object and shows only the arrow sprite whose direction
        // equals the row's rotation.
        m_CursorArow_2.SetCursor( _master.Cursor2_Pos, _master.Cursor2_R);
        m_CursorArow_3.SetCursor( _master.Cursor3_Pos, _master.Cursor3_R);

        m_TouchScreen.SetActive(_master.TouchGuard);

        // The sprites sit on the rectangle's corners: U at (xMax, yMax), D at (xMin, yMin), L at
        // (xMin, yMax), R at (xMax, yMin), all with z 0.
        m_TouchScreen_U.transform.localPosition = new Vector3(_master.TouchRect.xMax, _master.TouchRect.yMax);
        m_TouchScreen_D.transform.localPosition = new Vector3(_master.TouchRect.xMin, _master.TouchRect.yMin);
        m_TouchScreen_L.transform.localPosition = new Vector3(_master.TouchRect.xMin, _master.TouchRect.yMax);
        m_TouchScreen_R.transform.localPosition = new Vector3(_master.TouchRect.xMax, _master.TouchRect.yMin);
        // GuardColor picks 0.3 alpha for a visible tint or 0.01 for a nearly transparent guard.
        m_TouchScreen_U.alpha = ( _master.GuardColor ) ? 0.3f : 0.01f;
        m_TouchScreen_D.alpha = ( _master.GuardColor ) ? 0.3f : 0.01f;
        m_TouchScreen_L.alpha = ( _master.GuardColor ) ? 0.3f : 0.01f;
        m_TouchScreen_R.alpha = ( _master.GuardColor ) ? 0.3f : 0.01f;

        IsOpen = true;
    }

    /// <summary>
    /// 非表示にする
    /// </summary>
    public void ViewOff()
    {
        // 吹き出しも閉じる
        if( StetasView.Instance != null )
            StetasView.Instance.IsOpen = false;
        // Bubbles are closed only when their instances exist.
        if( StetasMomonga.Instance != null )
            StetasMomonga.Instance.IsOpen = false;

        gameObject.SetActive(false);

        // Only the first cursor is hidden and moved to (1000, 1000); cursors 2 and 3 are not
        // changed here.
        m_CursorArow_1.gameObject.SetActive(false);
        m_CursorArow_1.transform.localPosition = new Vector3(1000, 1000);

       // チュートリアルペインを非表示
        m_TouchScreen.SetActive(false);

        // テキストを消す
        m_TutorialText.gameObject.SetActive(false);

        IsOpen = false;
    }

    public void EndTutorial()
    {
        // Noは0にしておけば空が読み込まれます
        SetTutorial(0);
        // SetTutorial(0) stores row 0 in m_RevMaster before ViewOff hides the overlay, so
        // afterwards M_RevMasterId reports row 0's id.
        ViewOff();
    }
}
