/*
 * Fills one row of the present list from a server record: the item name, the description, a
 * countdown to the receive limit and an icon. The kind field _03 selects one of three cases:
 * character, MOMONGAITEM, or any other item. Each case reads its own master data to build the name
 * and icon. setData stores the record before filling anything, because every helper reads m_data.
 * pushRecive hands that stored record to the delegate set through SetPushDel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresentListItem : MonoBehaviour {
    public delegate void PushReciveDel(NwCmdPresentList.Data00 data);
    private PushReciveDel m_del = null;

   [SerializeField] private UILabel m_ItemName;
    [SerializeField]
    private UILabel m_Description;
    [SerializeField] private UILabel m_LimitDate;
    [SerializeField] private UILabel m_LimitCredit;
   
	[SerializeField] private UISprite m_Icon;
	[SerializeField] private UISprite m_CharaIcon;
    [SerializeField] private UISprite m_MomongaIcon;
    [SerializeField] private List<UIAtlas> m_IconAtlas;

    /// <summary>
    /// Used only for kinds that are neither character nor MOMONGAITEM, and indexed directly by the
    /// kind id _03. Entries holding string.Empty give that kind an empty sprite name. The table
    /// covers kind ids 0 to 9.
    /// </summary>
    private string[] m_IconTexName = 
	{ 
		string.Empty, 
		"Icon_CrystalWind", 
		"Icon_CrystalWind", 
		"Icon_GachaPoint", 
		"Icon_Coin", 
		string.Empty, 
		string.Empty,
		"Icon_Stamina",
		string.Empty,
        string.Empty
	};

	private NwCmdPresentList.Data00 m_data;
	/// <summary>
	/// Returns whatever record the last setData call stored, or null before the first call.
	/// </summary>
	public NwCmdPresentList.Data00 GetData{
		get{
			return m_data;
		}
	}

	public void SetPushDel (PushReciveDel del)
    {
        m_del = del;
    }

	public void setData(NwCmdPresentList.Data00 data)
	{
		// Stored first because getItemName, setDateText and changeIconImage take their values from
		// m_data rather than from parameters.
		m_data = data;

		m_ItemName.text = getItemName(m_data._03);
		m_Description.text = m_data._02;

		setDateText();
		changeIconImage(m_data._03);
	}

	string getItemName(int type_id)
	{
		string itemName = string.Empty;
		if (type_id == (int)NwCmdPresentList.Data00._03_GoodsKindType.CHARACTER_ID) {
			var model = DataLoader.GetMasterData<CharaMaster>();
			// For characters, _04 is used as a position in the first sheet's list, not as an id to
			// search for.
			CharaMaster.Param data = model.sheets[0].list[m_data._04];
			itemName = data.name;
		}
        else if (type_id == (int)NwCmdPresentList.Data00._03_GoodsKindType.MOMONGAITEM)
        {
            var model = DataLoader.GetMasterData<MomongaItemMaster>();
            // For MOMONGAITEM entries, _04 is matched against each entry's Id. The name is built
            // from the master's name, a localized suffix, "×" and the count _05.
            var param = model.sheets[0].list.Find(n => n.Id == m_data._04);
            //モモンガのネームはマスターから取得で別で持っていないため、メッセージは別立てにする。
            itemName = param.MomongaName + Localization.Get("Present_Momonga_Item_Name") + "×" + m_data._05.ToString();
        }
        else
        {
            var model = DataLoader.GetMasterData<ItemMaster>();
            // For other kinds, the item master is indexed by the kind _03 itself. The count _05
            // then follows "×", for example "name×3".
            ItemMaster.ItemData data = model.items[m_data._03];
			itemName = string.Format("{0}×{1}",data.itemName,m_data._05);
		}
		return itemName;

	}

	void changeIconImage(int type_id)
	{
		// 0 means character, 1 means MOMONGAITEM and 2 means anything else. Exactly one of the
		// three icon widgets is made active to match.
		int spriteType = 0;
		switch (type_id) {
		case (int)NwCmdPresentList.Data00._03_GoodsKindType.CHARACTER_ID:
			spriteType = 0;
			break;
        case (int)NwCmdPresentList.Data00._03_GoodsKindType.MOMONGAITEM:
            spriteType = 1;
            break;
		default:
			spriteType = 2;
			break;
		}
		
		m_CharaIcon.gameObject.SetActive(spriteType == 0);
        m_MomongaIcon.gameObject.SetActive(spriteType == 1);
        m_Icon.gameObject.SetActive(spriteType == 2);

		switch (spriteType) {
		case 0:
			var model = DataLoader.GetMasterData<CharaMaster>();
			CharaMaster.Param data = model.sheets[0].list[m_data._04];
			// For a character, the atlas and the sprite name both come from ListIconManager, using
			// the character id and its master row.
			m_CharaIcon.atlas = SingletonMonoBehaviour<ListIconManager>.Instance.GetNormalAtlas(m_data._04);
			m_CharaIcon.spriteName = SingletonMonoBehaviour<ListIconManager>.Instance.GetNormalIconName(data);
			break;
        case 1:
            // The atlas is loaded from an asset bundle on every call for this kind, and the sprite
            // name comes from the master entry whose Id equals _04.
            var obj = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<GameObject>("CommonMultiItemIcon", "MomongaAtlas");
            m_MomongaIcon.atlas = obj.GetComponent<UIAtlas>();
            var MomongaItemMaster = DataLoader.GetMasterData<MomongaItemMaster>();
            var momongaData = MomongaItemMaster.sheets[0].list.Find(n => n.Id == m_data._04);

            m_MomongaIcon.spriteName = momongaData.iconTexName;
            break;
		default:
			// Other kinds take their sprite name straight from m_IconTexName, using the kind id as
			// the index.
			m_Icon.spriteName = m_IconTexName[type_id];
			break;
		}

	}

	void setDateText()
	{
        // _06 is parsed as a date string and compared with the device's local time.
        System.DateTime limitDate = System.DateTime.Parse(m_data._06);

		int dateCount = 0;
		System.TimeSpan time = limitDate - System.DateTime.Now;
		// Only the largest unit with a positive remainder is shown, and a positive next-smaller
		// unit rounds it up. For example, 2 days 3 hours shows 3 days, but 1 day 0 hours 45
		// minutes shows 1 day.
		if (time.Days > 0) {
			dateCount = time.Days;
			if (time.Hours > 0) {
				dateCount += 1;
			}
			m_LimitDate.text = dateCount.ToString();
			m_LimitCredit.text = Localization.Get ("Present_Receive_Limit_D");
			
		} else if (time.Hours > 0) {
			// Less than a day is left, so hours are shown: 5 hours 10 minutes shows 6.
			dateCount = time.Hours;
			if (time.Minutes > 0) {
				dateCount += 1;
			}
			m_LimitDate.text = dateCount.ToString();
			m_LimitCredit.text = Localization.Get ("Present_Receive_Limit_H");
			
		} else {
			// Under an hour, minutes are shown: 12 minutes 30 seconds shows 13. A limit already
			// passed also lands here and shows the zero or negative minute value as it is.
			dateCount = time.Minutes;
			if (time.Seconds > 0) {
				dateCount += 1;
			}
			m_LimitDate.text = dateCount.ToString();
			m_LimitCredit.text = Localization.Get ("Present_Receive_Limit_M");
			
		}
	}

	public void pushRecive()
	{
		// Passes the whole stored record, not just an id, so the receiver can act on any of its
		// fields.
		if (m_del != null) {
			m_del(m_data);
		}
	}
}
