/*
 * Shows one shop purchase row: the item name, an amount text that has a bonus variant, a localized
 * price and a buy button. setData stores the caller's row index and the item info. It sets the
 * button's layer according to whether an InGameManager instance exists, and switches to a sale
 * layout when the item's IsShowDesc flag is set. The sale layout resizes the row's BoxCollider and
 * shows the sale frame and mark. Pressing buy sends the stored row index to the delegate
 * registered through setPushBuyDel.
 */
using UnityEngine;

public class PurchaseListItem : MonoBehaviour {
    public delegate void PushBuyBtnDel(int idx);
    private PushBuyBtnDel m_PushBuyDel = null;
    public UILabel m_ItemName;
    public UILabel m_ItemDesc;
    public UILabel m_BuyBtnLabel;
    public UILabel m_PriceLabel;
    public UIButton m_BuyButton;

    private int m_index;

    [SerializeField]
    Vector2 m_ColNormalHeightInfo;
    /// <summary>
    /// In setSaleMode, x is used as the collider height and y as its vertical center.
    /// </summary>
    [SerializeField]
    Vector2 m_ColSaleHeightInfo;
    [SerializeField]
    GameObject m_SaleInfoFlame;
    [SerializeField]
    UILabel m_SaleInfoLabel;
    [SerializeField]
    GameObject m_SaleMark;
    [SerializeField] 
    UILabel m_SaleMarkLabel;
    private ShopManager.PurchaseItemInfo m_data;
    void Start()
    {
    }
    public void setPushBuyDel(PushBuyBtnDel del )
    {
        m_PushBuyDel = del;
    }

    /// <summary>
    /// Looks the collider up with GetComponent on each access rather than caching it.
    /// </summary>
    public BoxCollider Colider
    {
        get
        {
            return GetComponent<BoxCollider>();
        }
    }



    public void setData(int idx,ShopManager.PurchaseItemInfo data)
    {
        m_index = idx;
        m_data = data;

        string Amount_Desc;
        // The bonus text is used only when there is a positive bonus count: a base of 100 with a
        // bonus of 20 uses the bonus format with both numbers, while a bonus of 0 uses the plain
        // format with 100.
        if (m_data.m_ItemBonusCnt > 0) {
            Amount_Desc = string.Format (Localization.Get ("Purchase_Money_Desc_Bonus"), m_data.m_ItemBaseCnt, m_data.m_ItemBonusCnt);
        } else {
            Amount_Desc = string.Format (Localization.Get ("Purchase_Money_Desc"), m_data.m_ItemBaseCnt);
        }

        // The button is put on the "Effect" layer while an InGameManager exists and on "UGUI"
        // otherwise.
        if (SingletonMonoBehaviour<InGameManager>.Instance != null)
        {
            LHDebug.LogWarning("### setData InGameManager ");
            m_BuyButton.gameObject.layer = LayerMask.NameToLayer("Effect");
        }
        else
        {
            LHDebug.LogWarning("### setData InGameManager NULL");
            m_BuyButton.gameObject.layer = LayerMask.NameToLayer("UGUI");
        }

        m_ItemName.text = m_data.m_ItemName;
        m_ItemDesc.text = Amount_Desc;
        m_BuyBtnLabel.text = Localization.Get ("Purchase_Btn_Buy_Text");
        m_PriceLabel.text = string.Format(Localization.Get("Purchase_Price_Text"),m_data.m_Price);

        // setData changes the collider and shows the sale frame only in this case; otherwise it
        // leaves them as they are.
        if (m_data.IsShowDesc)
        {
            setSaleMode();
        }
    }

    private void setSaleMode()
    {
        // The collider width is fixed at 550; only the height and center come from
        // m_ColSaleHeightInfo.
        Colider.center = new Vector3(0, m_ColSaleHeightInfo.y, 0);
        Colider.size = new Vector3(550, m_ColSaleHeightInfo.x, 0);
        m_SaleInfoFlame.SetActive(true);
        // The sale mark shows only for a positive trade count, but its label text is set either
        // way.
        m_SaleMark.SetActive(m_data.m_TradeCnt > 0);
        m_SaleInfoLabel.text = m_data.m_Description;
        m_SaleMarkLabel.text = string.Format(Localization.Get("Purchase_Sale_Text"),m_data.m_TradeCnt);
    }

    public void pushBuyBtn()
    {
        if (m_PushBuyDel != null)
        {
            // Sends the index given to setData, so the receiver looks the item up in its own list.
            m_PushBuyDel(m_index);
        }
        LHDebug.Log("Push Buy Btn Callback ItemName:" + m_data.m_ItemName + "  Price:" + m_data.m_Price);
    }
}
