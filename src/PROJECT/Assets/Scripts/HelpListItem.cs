/*
 * Holds one help list entry: setData stores an index and shows a name, and pushItem passes that
 * index to the callback set through setPushITemDel.
 */
using UnityEngine;

public class HelpListItem : MonoBehaviour
{
    private PushItemDel m_PushBuyDel;
    private int m_index;
    public UILabel m_HelpName;
    public UILabel m_HelpName_Shadow;

    // Use this for initialization
    void Start()
    {
	
    }

    public void setPushITemDel(PushItemDel del)
    {
        m_PushBuyDel = del;
    }
	
    public void setData(int mode_id, string name)
    {
        m_index = mode_id;
        // The shadow label gets the same text so it stays matched to the main label.
        m_HelpName.text = m_HelpName_Shadow.text = name;		
    }

    public void pushItem()
    {
        // If no callback has been set, a press does nothing.
        if (m_PushBuyDel != null)
        {
            m_PushBuyDel(m_index);
        }
    }

    public delegate void PushItemDel(int idx);
}
