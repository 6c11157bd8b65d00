/*
 * Creates menu instances ahead of use and hands them out on request. Awake starts IE_MenuLoad,
 * which instantiates each non-null prefab in m_SubMenus, stores it in m_LoadMenu under the
 * prefab's name, and sets M_MenuLoadEnd when the list is done. MenuLoad waits for that flag, then
 * returns the cached instance or creates, caches and returns a new one through the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// メニュー画面　前読み込み
/// </summary>
public class SubMenuLoader : SingletonMonoBehaviour<SubMenuLoader>
{

    /// <summary>メニューロード中</summary>
    [SerializeField] bool m_MenuLoadEnd = false;
    /// <summary>メニューロード終了</summary>
    public bool M_MenuLoadEnd { get { return m_MenuLoadEnd; } private set{ m_MenuLoadEnd = value;} }

    // ロードしたメニューリスト
    [SerializeField] Dictionary<string, GameObject> m_LoadMenu = new Dictionary<string, GameObject>();

    /// <summary>前読み込みメニュー</summary>
    [SerializeField] List<GameObject> m_SubMenus = new List<GameObject>();

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // メニューロード開始
        StartCoroutine(IE_MenuLoad());
    }

    void Start()
    {

    }

    /// <summary>
    /// メニューロード
    /// </summary>
    /// <returns>The load.</returns>
    /// <param name="prefabKey">Prefab key.</param>
    public IEnumerator MenuLoad(GameObject prefabKey, System.Action<GameObject> endEvent)
    {
        // メニューロードの完了を待つ
        while(!M_MenuLoadEnd)
            yield return null;

        // ロードしてあるメニューを検索
        foreach (var v in m_LoadMenu)
        {
            // Keys are prefab names, not instance names, because Instantiate adds "(Clone)" to the
            // name. Unity's overloaded null test treats a destroyed instance as null, so a
            // destroyed entry falls through to a fresh load.
            if (v.Key == prefabKey.name && null != v.Value)
            {
                LHDebug.Log("前読み　済み:" + prefabKey.name);
                endEvent(v.Value);
                yield break;
            }
        }

        // 見つからないためプレハブを読み込む
        LHDebug.Log("前読み　なし:" + prefabKey.name);
        Vector3 position = new Vector3(1000, 1000, 0);
        GameObject obj = Instantiate(prefabKey,position,Quaternion.identity) as GameObject;
        obj.transform.parent = this.gameObject.transform.parent;
        obj.transform.localScale = Vector3.one;
        // The indexer, not Add, is used so that a key left by a destroyed instance is overwritten
        // instead of throwing.
        m_LoadMenu[prefabKey.name] = obj;

        // イベント返送
        endEvent(obj);

        // 呼び出し前の状態に戻す
        yield return null;
        // The callback gets the new instance while it is still active; it is switched off one
        // frame later, matching the inactive preloaded menus.
        obj.SetActive(false);
        yield return null;
    }


    /// <summary>
    /// メニューロード
    /// </summary>
    /// <returns>The load.</returns>
    public IEnumerator IE_MenuLoad()
    {
        LHDebug.Log("前読み　開始");
        Vector3 position = new Vector3(1000, 1000, 0);
        foreach (var v in m_SubMenus)
        {
            if (null == v)
                continue;

            // The names in m_SubMenus must be distinct: Dictionary.Add throws on a repeated key,
            // which would end this coroutine before M_MenuLoadEnd is set.
            GameObject obj = Instantiate(v, position, Quaternion.identity) as GameObject;
            m_LoadMenu.Add(v.name, obj);
            LHDebug.Log("前読み:" + v.name);
            // The 0.1 second wait per prefab spreads the work over frames; reparenting, rescaling
            // and deactivation only happen after it.
            yield return new WaitForSeconds(0.1f);
            obj.transform.parent = this.gameObject.transform;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(false);
        }

        M_MenuLoadEnd = true;

        yield return null;
    }
}
