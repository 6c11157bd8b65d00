/*
 * Unit catalog: builds one placeholder card per character master row, excluding id 0, and shows
 * the cards through at most 60 icon objects, sorted by id. Characters without a catalog flag show
 * sprite 0, lose their frame and ignore clicks. PreProcess_Wait waits for the list to be built,
 * sorts and filters it, then calls endEvent.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

/// <summary>
/// ユニット図鑑
/// </summary>
public class SubMenu_DECK6_UnitZukan : SubMenuIconListBase
{
    //システムボタン部分 -----------------------------
    // Start Awakeよりも前に呼び出される
    protected override void Awake()
    {
        base.Awake();
    }

    // 初期処理
    protected override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public override void V_MenuLink_()
    {
    }

    public override void PreProcess()
    {
        base.PreProcess();

        SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._20_UNIT_ZUKAN);
    }

    public override IEnumerator PreProcess_Wait(Action endEvent)
    {

        yield return StartCoroutine(AddZukanItems(delegate
        {
            m_SortMenuSortPanel.Buttonsort_0_ID();
        }));

        Buttonsort_0_ID();

        FilterFunc();

        if (endEvent != null)
            endEvent();

        yield return null;
    }

    public override void PostProcess()
    {
        base.PostProcess();
    }

    //-----------------------------------------------
    //-システムボタン部分(お知らせ・フッター)-
    //-----------------------------------------------

    //-ここから下はシステムで実行するため記入禁止-

    public override void InitButtons(int stageNo)
    {
    }

    public IEnumerator AddZukanItems(Action endEvent)
    {
        //ステージデータの作成省略用判定
        if (m_cardList.Count == 0 || m_cardListOut.Count == 0)
        {
            m_cardList.Clear();
            m_cardListOut.Clear();

            // Capacity is set to the master row count; each card is made with fixed values and the
            // new flag cleared, so the cards do not reflect owned units.
            m_cardList = new List<CommonDataManager.cls_OneCardData>
                                                (
                                                DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Count
                                                );

            List<CharaMaster.Param> masterDataAll =
                                    DataLoader.GetMasterData<CharaMaster>().sheets[0].list
                                    .FindAll((CharaMaster.Param v) => v.id != 0);

            foreach (CharaMaster.Param v in masterDataAll)
            {
                CommonDataManager.cls_OneCardData data
                        = new CommonDataManager.cls_OneCardData
                        (
                            v.id,
                            1,
                            0,
                            0,
                            0,
                            0,
                            1,
                            0
                        );

                data.m_NewCheck = false;

                m_cardList.Add(data);
            }
        }

        // After this line both fields refer to the same list object.
        m_cardListOut = m_cardList;

        int lastCnt = m_cardList.Count;
        // Icons are capped at 60, so 250 entries still create only 60 icons, while
        // SetAnchorPosition below receives the full count of 250.
        int makeMax = Mathf.Min(lastCnt, 60);

        // Icon objects are rebuilt only when none exist, and any existing ones are destroyed first
        // through DereatBtns.
        if (m_btns.Count == 0 || m_ListIcon.Count == 0)
        {
            //ステージボタンを破壊
            DereatBtns();

            //ステージデータの作成省略用判定
            m_btns.Clear();
            m_ListIcon.Clear();

            M_IconNumFirst = 0;

            for (int i = 0; i < makeMax; i++)
            {
                GameObject obj = NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab);

                m_btns.Add(obj);
                obj.name = i.ToString();

                ListIcon2 icon = m_btns[i].GetComponent<ListIcon2>();
                m_ListIcon.Add(icon);
                m_widgets.AddRange(icon.gameObject.GetComponentsInChildren<UIWidget>());

                // Each new icon starts out showing card i of the list.
                icon.SetCharaParam_Card(0, m_cardListOut[i], "0");
                icon.Info_OFF();

                obj.SetActive(true);
            }
        }
        yield return null;
        m_stageButtonPrefab.SetActive(false);

        SetAnchorPosition(m_cardListOut.Count);

        SrotIconPosition_();

        SystemButtonTextChange(CommonDataManager.E_SORT_TYPE.SORT_0_ID);

        if (endEvent != null)
            endEvent();

        yield return null;
    }

    protected override void V_IconInfoOverride(ListIcon2 listIcon, int num)
    {
        // Characters without the catalog flag are shown with sprite 0, the frame off and no
        // collider, so they cannot be clicked; flagged characters get the collider turned on.
        if (!SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.GetZukanFlag(listIcon.M_CharaMasterID))
        {
            listIcon.ChangeCharaSprite(0);
            listIcon.SetColliderOFF();

            listIcon.Frame_Off();
            return;
        }
        else
        {
            listIcon.SetColliderON();
        }
    }

    protected override void V_RemoveUnnecessaryData()
    {
    }

    public void OnClickIcon(ListIcon2 iconObj)
    {
    }
}
