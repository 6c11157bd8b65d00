/*
 * Fills one row of the cumulative login-bonus list: a day label and up to two item slots. One item
 * is centred, and two items are placed side by side. Each icon receives the day, the last claimed
 * day and the elapsed days to set its own state. An item name comes from CharaMaster when its type
 * is 0, and from the bonus data otherwise.
 */
using UnityEngine;
using System.Collections.Generic;


public class TotalBonusListItem : MonoBehaviour
{
	[SerializeField]	private	List<UILabel>		m_ItemNames;
	[SerializeField]	private	List<LoginBonusIcon>	m_ItemIcons;
	[SerializeField]	private	UILabel				m_Days;

	private LoginBonusMaster.TotalBonusData	m_data;
	/// <summary>
	/// With two items, icon 0 moves to x = −50 and name 0 to y = 23; with one item they sit at x =
	/// 0 and y = 10.
	/// </summary>
	private float m_IconSpace = 50f;
	private float m_NameSpace = 23f;

	void Awake(){}
	void Start(){}

	public void setData(LoginBonusMaster.TotalBonusData data, int lastget, int elapsed, bool is_update = false)
	{
		m_data = data;
		m_Days.text = string.Format( Localization.Get("LoginBonus_Total_ListItem_Day"), m_data.m_Day );

		// Only one or two items are laid out, and the lists must hold at least m_Item.Count
		// entries for the loop below.
		if( m_data.m_Item.Count == 1 ) {

			m_ItemNames[1].gameObject.SetActive(false);
			m_ItemIcons[1].gameObject.SetActive(false);

			m_ItemNames[0].gameObject.transform.SetLocalPosY(10);
			m_ItemIcons[0].gameObject.transform.SetLocalPosX(0);
		}
		else {

			m_ItemNames[1].gameObject.SetActive(true);
			m_ItemIcons[1].gameObject.SetActive(true);

			m_ItemNames[0].gameObject.transform.SetLocalPosY(m_NameSpace);
			m_ItemIcons[0].gameObject.transform.SetLocalPosX(-m_IconSpace);
		}

		for( int i=0 ; i<m_data.m_Item.Count ; ++i ) {
			m_ItemIcons[i].setTotalIcon(m_data.m_Day, m_data.m_Item[i], lastget, elapsed, is_update);

        m_ItemNames[i].text = string.Format(Localization.Get("LoginBonus_Under_GetBonus_ItemDetail"), getItemName(i, m_data.m_Item[i].m_Type, m_data.m_Item[i].m_ItemID), m_data.m_Item[i].m_Count);
        
		}

		return;
	}
	private string getItemName(int i, int type_id, int item_id)
	{
		string name = string.Empty;
		if(type_id == 0) {
			CharaMaster	master = DataLoader.GetMasterData<CharaMaster>();
			// item_id is used directly as an index into the first sheet's list.
			CharaMaster.Param param = master.sheets[0].list[item_id];
			name = param.name;
		}
		else {
			name = m_data.m_Item[i].m_Name;
		}
		return name;
	}

	public void playAnim()
	{
		// Plays every icon in the list, including a second icon that is hidden.
		for( int i=0 ; i<m_ItemIcons.Count ; ++i ) {
			m_ItemIcons[i].NonStopAnimPlay();
		}
	}
}
