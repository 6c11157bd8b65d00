/*
 * Shows one page marker per owned deck and keeps the lit marker, the shared selected-deck value
 * and a change callback in step with the current page. Start clones the ON sprite template once
 * per deck into the child grid, lays them out, lights the stored selection and then hides both
 * templates. Every page move goes through PageChange, which wraps the index, relights the markers,
 * writes the selection back to CommonDataManager and fires the callback. Pages can change from
 * buttons, from a scroll fraction, or when a collider holding a UnitDeck enters the trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckMarker : MonoBehaviour {

    /// <summary>DeckMarkerの自身参照</summary> 
    public static DeckMarker Instance { get; private set; }

    /// <summary>現在のページ </summary> 
    public int m_NowPage;

    /// <summary>ページ数</summary> 
    public int m_MarkCnt;
    /// <summary> 点灯している時用のUISprite</summary> 
    public UISprite m_Mark_ON;
    /// <summary> 消灯している時用のUISprite</summary> 
    public UISprite m_Mark_OFF;
    /// <summary>ページが代わった時に呼ばれるデリゲート </summary> 
    public  delegate void DeckMarkerDel();
    private static DeckMarkerDel  alo;

    /// <summary>mark_ONを配置したオブジェクト群のリスト</summary> 
    protected List<UISprite>  m_Marks = new List<UISprite>();
    /// <summary>ページが代わった時に呼ばれるデリゲートインスタンス </summary> 
    protected DeckMarkerDel m_DeckChangeDel = new DeckMarkerDel(() => { return; });



    // Use this for initialization
    void Awake () {
        Instance = this;
    }
	
	void Start () {
        

        // The marker count is the owned-deck maximum, so page indices run from 0 to that count
        // minus one.
        m_MarkCnt = CommonDataManager.M_OWNED_5DECK_MAX ;
        m_NowPage = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.M_SelectDeck;
        UIGrid grid = GetComponentInChildren<UIGrid>();

        //配置
        for (int i = 0; i < m_MarkCnt; i++)
        {
            // Each marker is a clone of the ON template; only its spriteName is switched later,
            // and the OFF template serves only as the source of the unlit sprite name.
            GameObject mark = NGUITools.AddChild(grid.gameObject, m_Mark_ON.gameObject);
            m_Marks.Add( mark.GetComponent<UISprite>());
            mark.SetActive(true);
        }
        // Reposition must run after all clones are added so the grid spaces every marker.
        grid.Reposition();
        // Lights the marker for the stored selection and writes it back, which also fires the
        // change callback once at startup.
        PageChange(m_NowPage);

        // The templates are hidden only after cloning, so the clones set active above stay
        // visible.
        m_Mark_OFF.gameObject.SetActive(false);
        m_Mark_ON.gameObject.SetActive(false);
    }


    void OnTriggerEnter(Collider other)
    {
        UnitDeck deck = other.GetComponentInChildren<UnitDeck>();
        if (deck == null) return;

        // Only a different deck number triggers a change, so re-entering the current deck's
        // collider does not refire the callback.
        if (m_NowPage != deck.M_DeckNo)
        {
            PageChange(deck.M_DeckNo);
            Debug.Log("DeckMarker OnTriggerEnter" + deck.M_DeckNo);
        }
    }

    /// <summary>
    /// ページを変えた時に呼んでください
    /// </summary>
    public int PageChange(int Page)
    {
        // Adding the count before the modulo lets Next and Rev wrap around: with 5 markers, Page
        // -1 gives (−1+5)%5 = 4 and Page 5 gives 10%5 = 0.
        this.m_NowPage = (Page + this.m_MarkCnt) % this.m_MarkCnt;
        for (int i = 0; i < this.m_MarkCnt; i++)
        {
            // Every marker is reset to the unlit sprite first, so exactly one is lit after this
            // method.
            this.m_Marks[i].spriteName = m_Mark_OFF.spriteName; ;
        }
        this.m_Marks[this.m_NowPage].spriteName = m_Mark_ON.spriteName;
        // The callback runs after the shared selection is stored, so handlers can read the new
        // deck from CommonDataManager.
        SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck = this.m_NowPage;
        m_DeckChangeDel();
        return this.m_NowPage;
    }

    /// <summary>
    /// ページを切り替わる時に呼ばれるデリゲートインスタンスをセットする
    /// </summary>
    /// <param name="act">デリゲートに渡す関数</param>
    public void SetDeckChangeDel(DeckMarkerDel act)
    {
        m_DeckChangeDel = act;
    }
    

    /// <summary>ページを次に変える</summary>
    public int PageChangeNext()
    {
        return this.PageChange(this.m_NowPage + 1);
    }

    /// <summary>ページを前に変える</summary>
    public int PageChangeRev()
    {
        return this.PageChange(this.m_NowPage - 1);
    }

    /// <summary>ページを割合で変える</summary>
    public void PageChangeScroll(float pacent)
    {
        // Maps a 0–1 fraction to a page: with 5 markers, 0.5 gives 2, and 1.0 gives 5, which the
        // clamp turns into 4.
        int order = (int)(m_MarkCnt * pacent);
        order = Mathf.Clamp(order, 0, m_MarkCnt - 1);
        PageChange(order);
    }



}
