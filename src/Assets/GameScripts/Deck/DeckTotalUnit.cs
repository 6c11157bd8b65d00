/*
 * Shows how many units are in use against the user's limit, redrawn every frame while the object
 * is enabled. The count turns to a separate color once it is above the limit.
 */
using UnityEngine;
using System.Collections;

public class DeckTotalUnit : MonoBehaviour {
    /// <summary>所持数</summary>    
    [SerializeField]
    private UILabel m_UnitCnt;
    /// <summary>所持制限数</summary>  
    [SerializeField]
    private UILabel m_UnitMaxCnt;

    [SerializeField]
    private Color m_CntColor;

    [SerializeField]
    private Color m_MaxColor;
    

    // Use this for initialization
    void Awake () {
	
	}
	
	void Start () {
	
	}

    void OnEnable()
    {
        // Started on each enable; Unity stops an object's coroutines when it is deactivated, so
        // only one loop runs at a time.
        StartCoroutine(CountUpdate());
    }

    IEnumerator CountUpdate()
    {
        while (true)
        {
            int _now = CommonDataManager.Instance.m_AllItemData.GetUsedCardCount();
            int _max = CommonDataManager.Instance.m_UserData.m_UnitCntMax;

            m_UnitCnt.text = _now.ToString();

            // Only a count above the limit uses the warning color: 31 of 30 is highlighted, 30 of
            // 30 is not.
            m_UnitCnt.color = _now > _max ? m_MaxColor : m_CntColor;


            m_UnitMaxCnt.text = CommonDataManager.Instance.m_UserData.m_UnitCntMax.ToString();

            // Yielding null resumes on the next frame, so the labels follow changes with no
            // explicit event.
            yield return null;
        }
    }

}
