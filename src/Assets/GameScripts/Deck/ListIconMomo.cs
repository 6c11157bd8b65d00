/*
 * Draws a character icon: its sprite from an asset-bundle atlas, its total level as a percentage,
 * and a frame color chosen by element. Setting the icon by ID also keeps the data so OnEnable can
 * refresh the percentage later. A long click opens the status explanation for this icon through
 * StetasMomonga.
 */
using UnityEngine;

public class ListIconMomo : ListIcon2
{
    /// <summary>表示もんID</summary>
    [SerializeField]
    private int m_MomongaID;

    /// <summary>このスクリプトが保持するもんレベルデータ</summary>
    private CommonDataManager.cls_Data_Momonga m_Data_Momonga;


    public int M_MomongaID
    {
        get { return m_MomongaID; }
        set { m_MomongaID = value; }
    }

    /// <summary>
    /// Shows 0% until data is set.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        //総合レベル設定
        M_LV.text = "0%";
    }
    void OnEnable()
    {
        // Refreshes the percentage only when data was stored by the ID overload of SetMomongaId;
        // the overload taking data does not store it.
        if (m_Data_Momonga != null)
        {
            M_LV.text = m_Data_Momonga.TotalLv_Parcent + "%";
        }
    }

    public override void OnClickSingle()
    {
        base.OnClickSingle();
            Debug.Log("OnClickSingle");

    }
    public override void OnClickLong()
    {
        base.OnClickLong();
        StetasMomonga.Instance.ExplanationActive(this);
    }

    public void SetMomongaId(int _MomongaId)
    {
        // A missing ID logs an error here and then again in the data overload, which returns
        // without changing the icon.
        m_Data_Momonga = CommonDataManager.Instance.GetMomongaData(_MomongaId);
        if (m_Data_Momonga == null)
        {
            Debug.LogError("_Data_Momonga is null !!!　_MomongaId is " + _MomongaId);
        }
        SetMomongaId(m_Data_Momonga);
    }

    public void SetMomongaId(CommonDataManager.cls_Data_Momonga _Data_Momonga)
    {
        if (_Data_Momonga == null)
        {
            Debug.LogError("_Data_Momonga is null !!!");
            return;
        }
        M_MomongaID = _Data_Momonga.M_MomongaId;
        // The atlas is loaded from the asset bundle on every call before the sprite name is set.
        GameObject atlas= AssetBundleHelper.Instance.Load<GameObject>("CommonMultiItemIcon", "MomongaAtlas");
        M_SpriteChara.atlas = atlas.GetComponent<UIAtlas>();
        M_SpriteChara.spriteName = _Data_Momonga.M_MomoIconTex;
        M_LV.text = _Data_Momonga.TotalLv_Parcent + "%";
        // The frame is optional; when it exists it is switched on first, so only an unmatched
        // element hides it.
        if (M_FrameSprite != null)
        {

            M_FrameSprite.gameObject.SetActive(true);
            //色を変える
            switch (_Data_Momonga.M_Element   )
            {
                case CharaMaster.Element.Fire:
                    M_FrameSprite.spriteName = M_FRAME_NAME_R;
                    break;
                case CharaMaster.Element.Water:
                    M_FrameSprite.spriteName = M_FRAME_NAME_B;
                    break;
                case CharaMaster.Element.Wind:
                    M_FrameSprite.spriteName = M_FRAME_NAME_G;
                    break;
                case CharaMaster.Element.Light:
                    M_FrameSprite.spriteName = M_FRAME_NAME_Y;
                    break;
                case CharaMaster.Element.Dark:
                    M_FrameSprite.spriteName = M_FRAME_NAME_P;
                    break;
                default:
                    M_FrameSprite.gameObject.SetActive(false);
                    break;
            }

        }

    }
}
