using UnityEngine;
using System.Collections.Generic;

public class SubMenu_SHOP3_Purchase : SubMenuBase
{
    [SerializeField]
    GameObject m_ResultPopupPrefs;
    ShopResultPopupWindow m_ResultPopupWindow;

    [SerializeField]
    Vector2 m_ColNormalHeightInfo;
    [SerializeField]
    Vector2 m_ColSaleHeightInfo;

    [SerializeField]
    GameObject m_TopAncher;
    [SerializeField]
    GameObject m_EndAncher;

    [SerializeField]
    GameObject m_NonItemInfo;
    

    public PopupManager m_PopupManager;

    List<ShopManager.PurchaseItemInfo> m_datas;

    protected override void Awake()
    {
        base.Awake();

        SetPrevMenu(SubMenu_SHOP0_Menu.Instance.SubMenu);
        SubMenu_SHOP0_Menu.Instance.SetButton_3(gameObject);
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void PreProcess()
    {
        base.PreProcess();

        m_datas = new List<ShopManager.PurchaseItemInfo>();

        ShopNetwork n = new ShopNetwork();

        if (n.GetItemList != null)
        {
            for (int i = 0; i < n.GetItemList.Length; i++)
            {
                m_datas.Add(new ShopManager.PurchaseItemInfo(n.GetItemList[i]));
            }
        }

        //前の戻りの遅れ用
        if (SingletonMonoBehaviour<ShopManager>.Instance.IsFadeTrans)
        {
            SingletonMonoBehaviour<MainMenu>.Instance.FadeIn_Black(0.3f, () =>
            {
                SingletonMonoBehaviour<ShopManager>.Instance.IsFadeTrans = false;
            });
        }

        if (0 < m_datas.Count)
        {
            createList();
        }
        else
        {
            setNonSell();
        }

        // update footer message
        SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(24);
    }

    public override void PostProcess()
    {
        base.PostProcess();
        NGUITools.Destroy(m_PopupManager.popup_window);
        hidePopupManager();
    }

    public override void InitButtons(int stageNo)
    {
    }

    void setNonSell()
    {
        m_NonItemInfo.SetActive(true);
        m_TopAncher.transform.localPosition = Vector3.zero;
        m_EndAncher.transform.localPosition = Vector3.zero;
    }

    protected void createList()
    {
        DereatBtns();

        m_NonItemInfo.SetActive(false);

        calcAncherPoint();

        PurchaseListItem item;
        float y_pos = 0;
        int b_cnt = 0;
        for (int i = 0; i < m_datas.Count; i++)
        {
            //0以下かつ、-1（無制限回数販売）以外は表示しない
            if (m_datas[i].m_TradeCnt <= 0 && (m_datas[i].m_TradeCnt != -1))
                continue;

            m_btns.Add(NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab));
            item = m_btns[b_cnt].GetComponent<PurchaseListItem>();

            item.setData(i, m_datas[i]);
            item.transform.localPosition = new Vector3(0, -y_pos, 0);
            item.setPushBuyDel(cbPushPurcaseItem);

            y_pos += item.Colider.size.y;
            
            b_cnt++;
        }
        m_scrollView.ResetPosition();
        m_scrollView.UpdateScrollbars();
    }

    void calcAncherPoint()
    {
        float fHeight = 0;
        for (int i = 1; i < m_datas.Count; i++)
        {
            //0以下かつ、-1（無制限回数販売）以外はカウントしない
            if (m_datas[i].m_TradeCnt <= 0 && (m_datas[i].m_TradeCnt != -1))
                continue;

            fHeight += (m_datas[i].IsShowDesc) ? m_ColSaleHeightInfo.x : m_ColNormalHeightInfo.x;
        }
        LHDebug.Log("CalcCellHeight:" + fHeight.ToString());

        m_TopAncher.transform.localPosition = new Vector3(0, 0, 0);
        m_EndAncher.transform.localPosition = new Vector3(0, -fHeight, 0);
    }

    void createResultPopup(ShopManager.PurchaseItemInfo data)
    {
        SingletonMonoBehaviour<MainMenu>.Instance.setMenuLock(true);

        GameObject go = NGUITools.AddChild(gameObject, m_ResultPopupPrefs.gameObject);
        m_ResultPopupWindow = go.GetComponent<ShopResultPopupWindow>();
        m_ResultPopupWindow.showWindow(Localization.Get("Purchase_Result_Success_Title"),
            string.Format(Localization.Get("Purchase_Result_Success_Text"), data.m_ItemCount),
			string.Empty, true);
        m_ResultPopupWindow.Depth = 1001;
        m_ResultPopupWindow.setActBtnDel(() =>
        {
            hidePopupManager();
            SingletonMonoBehaviour<MainMenu>.Instance.setMenuLock(false);
        });
        showPopupManager(m_ResultPopupWindow.gameObject);
    }

    void createErrorResultWindow(string title, string text, ShopResultPopupWindow.PushActBtnDel del = null)
    {
        SingletonMonoBehaviour<MainMenu>.Instance.setMenuLock(true);

        GameObject go = NGUITools.AddChild(gameObject, m_ResultPopupPrefs.gameObject);
        m_ResultPopupWindow = go.GetComponent<ShopResultPopupWindow>();
		m_ResultPopupWindow.showWindow( title, text, string.Empty, true);
        m_ResultPopupWindow.Depth = 1001;
        m_ResultPopupWindow.setActBtnDel(() =>
            {
                if (del != null)
                {
                    del();
                }
                hidePopupManager();
                SingletonMonoBehaviour<MainMenu>.Instance.setMenuLock(false);
            });
        showPopupManager(m_ResultPopupWindow.gameObject);
    }

    void showPopupManager(GameObject obj)
    {
        m_PopupManager.popup_window = obj;
        SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = m_PopupManager;
    }

    void hidePopupManager()
    {
        m_PopupManager.popup_window = null;
        SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = null;
    }

    public void pushSpecifulBtn()
    {
        string url_path = string.Empty;
#if UNITY_EDITOR || UNITY_IPHONE
        url_path = Localization.Get("WebView_Specified_IOS_URL");
#else
        url_path = Localization.Get("WebView_Specified_Android_URL");
#endif
        SingletonMonoBehaviour<WebViewManager>.Instance.openURL(
                SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL + url_path,
            "特定商取引法に基づく表記");
    }

    public void pushDescriptionBtn()
    {
        SingletonMonoBehaviour<WebViewManager>.Instance.openURL(SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL + Localization.Get("WebView_Settlement_URL"),
            "資金決済法に基づく表記");
    }

    private void cbPushPurcaseItem(int index)
    {
        ShopNetwork n = new ShopNetwork();

		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
        n.StartShopBuy(m_datas[index].m_Product, delegate(NetworkManager.Result result, PurchaseManager.Error error)
        {
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
            if (result.Error == NetworkError.NoError && error == PurchaseManager.Error.NoError)
            {
                //リストを更新
                if (m_datas[index].m_TradeCnt != -1)
                {
                    m_datas[index].m_TradeCnt = Mathf.Max(m_datas[index].m_TradeCnt - 1, 0);
                }

                createResultPopup(m_datas[index]);
                createList();

            }
            else
            {
                LHDebug.LogError(string.Format("Buy Error  result.error:" + result.Error.ToString() + "   error:" + error.ToString()));
                //通信できない
                switch (error)
                {
                    case PurchaseManager.Error.PurchaseInvalidPrice:
                        createErrorResultWindow(Localization.Get("NwError_Title"),
                            Localization.Get("Purchase_Result_PurchaseInvalidPrice"));
                        break;
                }
            }
        });
    }

    private void connectPurchaseBuy()
    {

    }


}
