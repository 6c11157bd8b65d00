/*
 * Fills a list icon with a character's name from the character master table and a description
 * picked by the icon's slot number, on top of what the base class sets up.
 */
using UnityEngine;

public class ListIconTitle : ListIcon2 {

    [SerializeField]
    private UILabel m_NameLabel;
    [SerializeField]
    private UILabel m_Description;

    public override void SetCharaParam_No_ID(int _iconNo, int _charaID)
    {
        base.SetCharaParam_No_ID(_iconNo, _charaID);

        CharaMaster charaMasterData = DataLoader.GetMasterData<CharaMaster>();
        // The character ID is used directly as a row index into the first sheet, so it must be a
        // valid index into that list.
        CharaMaster.Param param = charaMasterData.sheets[0].list[_charaID];

        m_NameLabel.text = param.name;

        // Only slots 0, 1 and 2 have a description key. Any other slot clears the label; for
        // example, _iconNo 3 shows empty text.
        switch (_iconNo) {
            case 0:
                m_Description.text = Localization.Get("Title_Tutorial_Partner_expantion_2_1");
                break;
            case 1:
                m_Description.text = Localization.Get("Title_Tutorial_Partner_expantion_2_2");
                break;
            case 2:
                m_Description.text = Localization.Get("Title_Tutorial_Partner_expantion_2_3");
                break;
            default:
                m_Description.text = string.Empty;
                break;

        }

    }

}
