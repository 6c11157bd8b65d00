/*
 * Shows one option row: a name copied into a label and its shadow label, and an icon picked from a
 * sprite-name table. setData stores the mode id and list mode, writes the text and then picks the
 * icon. The icon index is the mode id plus the list mode's numeric value. A tap goes through
 * pushItem, which hands the stored mode id to the delegate registered with setPushITemDel.
 */
using UnityEngine;

public class OptionListItem : MonoBehaviour {
    public delegate void PushItemDel( int modeID);
    /// <summary>
    /// Each value is an offset into BtnIconName, so every mode's icons start at its own position in
    /// the table.
    /// </summary>
    public enum ListMode
    {
        Menu = 0,
        Support = 10,
        PlayerInfo = 15,
        TakeOver = 17 ,
        TitleSupport = 19,
    }

    private PushItemDel m_PushBuyDel = null;

    private int m_ModeID;
    private ListMode m_ListMode;
    public UILabel m_OptionName;
    public UILabel m_OptionNameShadow;
    public UISprite m_OptionIcon;
    /// <summary>
    /// Indexed by mode id plus ListMode offset; the row order has to match the enum offsets.
    /// </summary>
    private string[] BtnIconName = { "UI_I_16",//info	
		"UI_I_17",//matching		
		"UI_I_18",//mission		
		"UI_I_19",//ranking		
		"UI_I_20",//revenue		
		"UI_I_21",//option		
		"UI_I_22",//credit		
		"UI_I_15", //faq			
		"UI_I_24",//support		
		"UI_I_25",//rule			
		"UI_I_14",//SupportMenu	
		"UI_I_15",//SupportFAQ		
		"UI_I_15",//SupportRule		
		"UI_I_15",//SupportCredit	
		"UI_I_15",
		"UI_I_12",//SupportMoney	
		"UI_I_13",//SupportStamina	
		"UI_I_23",//PlayerInfo		
		"UI_I_22",//takeover		
		"UI_I_27", //titlesupport		
		"UI_I_14",//SupportTitleFAQ	
		"UI_I_15", //SupportTitleRule	
		"UI_I_15", //SupportTitleCredit	
    };


    void Start()
    {

    }

    public void setPushITemDel( PushItemDel del )
    {
        m_PushBuyDel = del;
    }

    public void setData( int mode_id,string name, ListMode mode = ListMode.Menu )
    {
        m_ModeID = mode_id;
        m_ListMode = mode;
        m_OptionName.text = m_OptionNameShadow.text = name;
        setIcon();
    }

    private void setIcon ()
    {
        if( m_OptionIcon != null )
        {
            // For example, mode id 2 in Support mode (10) gives index 12; in Menu mode (0) it
            // gives index 2.
            int icon_id = m_ModeID + (int)m_ListMode;
            // Any sum past the end of the table falls back to the last entry, so an unknown id
            // still gets a sprite.
            if( icon_id >= BtnIconName.Length )
            {
                icon_id = BtnIconName.Length - 1;
            }
            m_OptionIcon.spriteName = BtnIconName[icon_id];
            m_OptionIcon.MakePixelPerfect();
        }
    }

    public void pushItem()
    {
        // When no delegate is registered, the tap does nothing.
        if( m_PushBuyDel != null )
        {
            m_PushBuyDel( m_ModeID );
        }
    }




}
