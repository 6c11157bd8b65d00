/*
 * Builds an editable map preview for the world number in m_WorldID. It loads that world's area
 * positions and route points from the map master data, places one area icon per position on the
 * background sprite, and adds route markers under each icon. Start loads the master list and calls
 * Reload, which starts the Load coroutine. The world up and down controls wrap the number within 1
 * to 10 and then reload. An OnGUI panel, shown and hidden together with the grid object, selects
 * an area by m_AreaID. Typed coordinates move areas and routes in the scene and are also written
 * into the in-memory master list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public partial class MapCreateManager : MonoBehaviour
{
    [SerializeField]
    GameObject m_AreaObjPrefs;
    [SerializeField]
    GameObject m_RootObjPrefs;
    /// <summary>
    /// World number is 1-based: m_WorldID - 1 indexes m_map_master, and the number is also
    /// formatted into the background sprite name.
    /// </summary>
    [SerializeField]int m_WorldID = 1;
    [SerializeField]
    UI2DSprite m_BG;
    [SerializeField]
    GameObject m_Grid;//_Debug
    /// <summary>
    /// Zero-based index of the area the debug panel edits; it is reset to 0 whenever the icons are
    /// rebuilt.
    /// </summary>
    [SerializeField]int m_AreaID;
    /// <summary>
    /// Entry i is the local position of m_AreaObjs[i], so a position must be appended here before
    /// addAreaObj reads it.
    /// </summary>
    [SerializeField]List<Vector2> m_AreaObjPos;

    [SerializeField]
    List<MapCreateMaster.MapData> m_map_master;
    List<MapAreaObj> m_AreaObjs = new List<MapAreaObj>();
    private List<MapCreateMaster.AreaData> m_area_master;

    bool m_IsGUIActive;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        m_map_master = DataLoader.GetMasterData<MapCreateMaster>().Maps;
        Reload();
        //バック禁止
        SingletonMonoBehaviour<MainMenu>.Instance.setBackInterceptDel(delegate()
        {
			LHDebug.LogWarning("NoBack");
        });
		
        SingletonMonoBehaviour<LoadEffectManager>.Instance.endLoading();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void createAreaObjs()
    {
        // Existing icons are destroyed first so that a reload does not stack a second set on the
        // background.
        listClear();
        m_AreaID = 0;
        GameObject temp;
        for (int index = 0; index < m_AreaObjPos.Count; index++)
        {
            //エリアオブジェクト追加
            temp = NGUITools.AddChild(m_BG.gameObject, m_AreaObjPrefs);
            m_AreaObjs.Add(temp.GetComponent<MapAreaObj>());
            m_AreaObjs[index].gameObject.transform.localPosition = m_AreaObjPos[index];
            // Object names and shown labels are 1-based: index 0 becomes Area1 with the label
            // エリア1.
            m_AreaObjs[index].name = "Area" + (index + 1).ToString();
            m_AreaObjs[index].AreaName = "エリア" + (index + 1).ToString();
        }
    }

    private void addAreaObj()
    {
        // The new icon takes the next index and reads m_AreaObjPos at that index, so callers
        // append the position first, as the GUI add buttons do with Vector2.zero.
        int index = m_AreaObjs.Count;
        GameObject temp = NGUITools.AddChild(m_BG.gameObject, m_AreaObjPrefs);
        m_AreaObjs.Add(temp.GetComponent<MapAreaObj>());
        m_AreaObjs[index].gameObject.transform.localPosition = m_AreaObjPos[index];
        m_AreaObjs[index].name = "Area" + (index + 1).ToString();
        m_AreaObjs[index].AreaName = "エリア" + (index + 1).ToString();
    }

    protected void listClear()
    {
        foreach (var n in m_AreaObjs)
        {
            NGUITools.Destroy(n.gameObject);
        }
        m_AreaObjs.Clear();
    }

    #region Debug_Funcs
    void Reload()
    {
        StartCoroutine(Load());
    }
    
    /// <summary>
    /// エリア＆BGロード
    /// </summary>
    /// <returns></returns>
    IEnumerator Load()
    {
        m_AreaID = 0;
        //エリア位置取得
        m_area_master = m_map_master[m_WorldID - 1].m_Areas;
        // Positions are rebuilt from the selected world's area list, so their order matches
        // m_area_master for the index-by-index reads below.
        m_AreaObjPos.Clear();
        for (int i = 0; i < m_area_master.Count; i++)
        {
            m_AreaObjPos.Add(m_area_master[i].m_AreaPos);
        }
       

        //背景読込
        Sprite sp = ResourceManager.LoadSprite(string.Format("Map/{0}", "MAP" + m_WorldID.ToString("000")));
        m_BG.nextSprite = sp;

        //エリアObj生成
        createAreaObjs();
        // Waiting one frame lets each new MapAreaObj run Start, which in the MapCreate scene
        // creates the RootObjs list that the route loop adds to.
        yield return null;
        for (int index = 0; index < m_AreaObjs.Count; index++)
        {
            //Iconの織設定
            m_AreaObjs[index].setIconBG(m_area_master[index].m_AreaID);
            //Route情報読込
            for (int indexRoute = 0; indexRoute < m_area_master[index].m_RoutePos.Count; indexRoute++)
            {
                GameObject temp = NGUITools.AddChild(m_AreaObjs[index].gameObject, m_RootObjPrefs);
                temp.transform.localPosition = m_area_master[index].m_RoutePos[indexRoute];
                // Depth 5 sets the NGUI draw order of the route sprites.
                temp.GetComponent<UISprite>().depth = 5;

                m_AreaObjs[index].RootObjs.Add(temp);
            }
        }   
    }

    public void UpBtn()
    {
        // Wraps past 10 back to 1, e.g. 10 becomes 1; DownBtn wraps 1 down to 10.
        m_WorldID++;
        if (m_WorldID > 10)
        {
            m_WorldID = 1;
        }
        Reload();
    }

    public void DownBtn()
    {
        m_WorldID--;
        if (m_WorldID < 1)
        {
            m_WorldID = 10;
        }
        Reload();
    }
    void OnGUI()
    {
        guiButton(
            0,
            100,
            m_IsGUIActive ? "GUI非表示" : "GUI表示",
            delegate
            {
                m_IsGUIActive = !m_IsGUIActive;
                // The grid object follows the panel's visibility.
                m_Grid.SetActive(m_IsGUIActive);
            });
        if (m_IsGUIActive)
        {
            guiMain();
        }
    }
    void guiMain()
    {
        //ワールド
        guiButton(
            40,
            120,
            "ワールド:↑",
            delegate
            {
                m_WorldID++;
                if (m_WorldID > 10)
                {
                    m_WorldID = 1;
                }
                Reload();
            });
        guiButton(40, 160, "ワールド:↓", delegate
        {
            m_WorldID--;
            if (m_WorldID < 1)
            {
                m_WorldID = 10;
            }
            Reload();
        });

        GUI.TextArea(new Rect(0, 180, 80, 20), "ワールド" + m_WorldID);

        //エリア
        guiButton(0, 140, "←:エリア", delegate
        {
            // The left button stops at area 0. The right button stops at the last icon, and
            // Mathf.Max keeps the index at 0 when there are no icons.
            m_AreaID--;
            if (m_AreaID < 0)
            {
                m_AreaID = 0;
            }
        });
        guiButton(80, 140, "エリア:→", delegate     
        {
            m_AreaID++;
            if (m_AreaID > m_AreaObjs.Count - 1)
            {
                m_AreaID = Mathf.Max(0, m_AreaObjs.Count - 1);
            }
        });
        
        //Area表示
        GUI.TextArea(new Rect(0, 200, 80, 20), "エリア" + (m_AreaID + 1));
        // With no icons, only the add button is offered, and returning here skips the
        // m_AreaObjs[m_AreaID] reads below.
        if (m_AreaObjs.Count == 0)
        {
            guiButton(160, 200, "エリア追加", delegate
            {
                m_AreaObjPos.Add(Vector2.zero);
                addAreaObj();
            });
            return;
        }
        //Area座標
        string xText = m_AreaObjs[m_AreaID].transform.localPosition.x.ToString();
        xText = GUI.TextField(new Rect(80, 200, 40, 20), xText);
        string yText = m_AreaObjs[m_AreaID].transform.localPosition.y.ToString();
        yText = GUI.TextField(new Rect(120, 200, 40, 20), yText);
        //Areaの値が反映されたら
        Vector2 newpos;
        if (!string.IsNullOrEmpty(xText) && !string.IsNullOrEmpty(yText) && convertStringtoVector(xText, yText, out newpos))
        {
            m_AreaObjPos[m_AreaID] = newpos;
            m_AreaObjs[m_AreaID].transform.localPosition = newpos;
            // An area index past the world's master list appends a new AreaData with a 1-based
            // m_AreaID, e.g. index 3 stores ID 4.
            if(m_AreaID < m_map_master[m_WorldID-1].m_Areas.Count){
                m_map_master[m_WorldID - 1].m_Areas[m_AreaID].m_AreaPos = newpos;
            }else{
                m_map_master[m_WorldID - 1].m_Areas.Add(new MapCreateMaster.AreaData());
                m_map_master[m_WorldID - 1].m_Areas[m_AreaID].m_AreaID = m_AreaID + 1;
                m_map_master[m_WorldID - 1].m_Areas[m_AreaID].m_AreaPos = newpos;
                
            }
        }


        //ルート
        GUI.TextArea(new Rect(0, 240, 120, 20), "エリア" + (m_AreaID + 1) + "のルート");
        //追加
        guiButton(120, 240, "ルート追加", delegate
        {
            // A new route marker starts at the prefab's default local position under the selected
            // icon. Its master entry is created only once its coordinate fields below convert.
            GameObject temp = NGUITools.AddChild(m_AreaObjs[m_AreaID].gameObject, m_RootObjPrefs);
            temp.GetComponent<UISprite>().depth = 5;
            m_AreaObjs[m_AreaID].RootObjs.Add(temp);
        });
        
        if (m_AreaObjs[m_AreaID].RootObjs != null)
        {
            for (int index = 0; index < m_AreaObjs[m_AreaID].RootObjs.Count; index++)
            {
                //表示
                GUI.TextArea(new Rect(0, 260 + 20 * index, 80, 20), "ルート" + (m_AreaID + 1) + "-" + (index + 1));

                //座標更新
                xText = m_AreaObjs[m_AreaID].RootObjs[index].transform.localPosition.x.ToString();
                xText = GUI.TextField(new Rect(80, 260 + 20 * index, 40, 20), xText);
                yText = m_AreaObjs[m_AreaID].RootObjs[index].transform.localPosition.y.ToString();
                yText = GUI.TextField(new Rect(120, 260 + 20 * index, 40, 20), yText);
                //ルートの値が反映されたら
                Vector2 pos;
                if (!string.IsNullOrEmpty(xText) && !string.IsNullOrEmpty(yText) && convertStringtoVector(xText, yText, out pos))
                {
                    m_AreaObjs[m_AreaID].RootObjs[index].transform.localPosition = pos;
                    // Route positions past the end of the stored list are appended, so the master
                    // list grows by one entry per new marker on its first successful conversion.
                    if (index < m_map_master[m_WorldID - 1].m_Areas[m_AreaID].m_RoutePos.Count)
                    {
                        m_map_master[m_WorldID - 1].m_Areas[m_AreaID].m_RoutePos[index] = pos;
                    }else{
                        m_map_master[m_WorldID - 1].m_Areas[m_AreaID].m_RoutePos.Add(pos);
                    }
                }
            }
        }

        guiButton(160, 200, "エリア追加", delegate
        {
            m_AreaObjPos.Add(Vector2.zero);

            addAreaObj();
        });

    }
    /// <summary>
    /// Every button is an 80 by 20 rectangle at the given point; del runs only on the pass when the
    /// button reports a click, and it may be null.
    /// </summary>
    void guiButton(float x, float y, string str, PushGUIBtnDel del = null)
    {
        if (GUI.Button(new Rect(x, y, 80, 20), str))
        {
            if (del != null)
            {
                del();
            }
        }
    }

    ///アクションボタンのデリゲート
    public delegate void PushGUIBtnDel();
    #endregion

}
