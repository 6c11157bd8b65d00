/*
 * Drives one area icon on the map menu. setData stores the parent list item and the area's
 * records, and takes the record with the lowest _05 to supply the icon sprite, the name and the
 * selection target. It also sizes the icon collider to the sprite, lights the stars and sets the
 * event countdown. Taps pass through pushSelectArea to the parent's walk animation and the stage
 * select menu, while playAnim reveals the area with a sound and an animation. The map editor
 * instead uses setIconBG and AreaName, and Start creates the RootObjs list in that scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MapAreaObj : MonoBehaviour
{
	[SerializeField] private UISprite m_MapIcon;
	[SerializeField] private UIButton m_MapIconBtn;
	[SerializeField] private BoxCollider m_IconCol;
	[SerializeField] private UILabel m_AreaName;
	[SerializeField] private GameObject m_EventInfo;
	[SerializeField] private UILabel m_LimitTime;
	[SerializeField] private UILabel m_Description;
	[SerializeField] private List<UISprite> m_Stars;
	[SerializeField] private float m_RootShowTime;
	[SerializeField] private Animator m_Animator;
	[SerializeField] private float m_ColAddSize;
	[SerializeField] private GameObject m_NameFlame;
	[SerializeField] private GameObject m_Starparent;
	[SerializeField] private CybeVex.SoundData m_AreaPopSound;
	NwDataDungeonNormalArea[] m_data;
	MapListItem m_Parent;
	List<GameObject> m_RootObjs;
	/// <summary>
	/// Returns the first record, so setData must have run with a non-empty array.
	/// </summary>
	public NwDataDungeonNormalArea AreaData{ get{ return m_data[0]; } }
	public bool m_IsAllClear;
	public bool IsRootAnim { get; private set; }
	/// <summary>
	/// Write-only; it switches the icon's BoxCollider on or off.
	/// </summary>
	public bool IsTouchColEnable { set { m_IconCol.enabled = value; } }
	private void Awake()
	{
	}
	private void Start()
	{
		//マップ確認用
		if(Application.loadedLevelName == "MapCreate")
		{
			m_RootObjs = new List<GameObject>();
		}
	}
	public void setData(MapListItem parent,NwDataDungeonNormalArea[] data)
	{
		m_Parent = parent;
		m_data = data;
		m_RootObjs = new List<GameObject>();
			
		NwDataDungeonNormalArea temp = getInfoData();
		// Pads the info record's _08 to two digits, e.g. 3 gives MapIcon_03.
		string search = string.Format("MapIcon_{0:00}",temp._08);
		
		m_MapIconBtn.normalSprite = search;
		m_MapIconBtn.hoverSprite = search;
		m_MapIconBtn.pressedSprite = search;
		m_MapIconBtn.disabledSprite = search;
	
		m_AreaName.text = temp._06;
		
		//外部アトラスから取得
		if(m_MapIcon != null)
		{
			UIAtlas atlas = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<UIAtlas>("MainMenuAreaIcon","MapIconAtlas");
			if(atlas != null)
			{
				m_MapIcon.atlas = atlas;
			}
			
			//IconサイズはBoxColliderに連動
			m_MapIcon.MakePixelPerfect();
			// The collider takes the sprite's atlas size and is centred at half height, so it
			// spans y from 0 up to the sprite height.
			UISpriteData s = m_MapIcon.GetAtlasSprite();
			float y = s.height;
			m_IconCol.size = new Vector3(s.width,y,0.0f);
			m_IconCol.center = new Vector3(0.0f,y/2,0.0f);
		}
		m_IsAllClear = false;
		clearStageStar();
		setEventInfo();	
	}
	void clearStageStar()
	{
		int temp = starMaxDif();
        for (int index = 0; index < m_Stars.Count; index++)
        {
            // Star i shows when the count reaches i + 1, e.g. a count of 2 shows the first two
            // stars.
            m_Stars[index].gameObject.SetActive((temp >= index + 1));
            m_Stars[index].spriteName = "UI_M_MAP_Icon_Parts_02";
        }
		
		
	}

    int starMaxDif()
    {
        int rtn = 0;
        // Counts how many values from 1 to DungeonNetWork.OpenMaxDifID pass areaDifClearChk.
        for (int index = 0; index < DungeonNetWork.OpenMaxDifID; index++)
        {
            if (areaDifClearChk(index + 1))
            {
                rtn++;
            }
        }
        return rtn;
    }

    bool areaDifClearChk(int dif)
    {
        //エリアの所持データ内を調べる
        for (int index = 0; index < m_data.Length; index++)
        {
            // The first record whose _05 equals dif decides: _01 == 1 returns true, and any other
            // value breaks out of the loop to return false.
            if (m_data[index]._05 == dif)//探しているエリアと同じなら
            {
                //クリアチェック
                if (m_data[index]._01 == 1)//クリアなら
                {
                    return true;
                }
                break;
            }
        }
        return false;
    }
	/// <summary>
	/// Returns the largest _05 among the records. It sets m_IsAllClear when that maximum is at
	/// least 3 and no record with _05 == 3 has _01 == 0.
	/// </summary>
	int searchMaxDif()
	{
		int b = 0;
		List<NwDataDungeonNormalArea> temp = new List<NwDataDungeonNormalArea>();
		
			//この時点では持っているエリアから表示
			for(int i = 0; i < m_data.Length;i++)
			{
				//上限
				if(b < m_data[i]._05)b = m_data[i]._05;
				
				//オールクリア申請チェック
				if(m_data[i]._05 == 3)temp.Add(m_data[i]);
			}
			
			//オールクリア申請チェック
			if(b >= 3 )
			{
				m_IsAllClear = true;
				for(int i = 0; i < temp.Count;i++)
				{
					//一つでも未クリアのデータがあったらフラグを解除
					if(temp[i]._01 == 0)
					{
						m_IsAllClear = false;
						break;
					}
				}
			}
		return b;
	}
	NwDataDungeonNormalArea getInfoData()
	{
		int id = 0;
		int temp = m_data[id]._05;
		
		for(int i = 0; i < m_data.Length;i++)
		{
			// The strict comparison keeps the earliest record on ties, e.g. _05 values 2, 1, 1
			// pick index 1.
			if(temp > m_data[i]._05){ id = i; temp = m_data[i]._05; }
		}
		return m_data[id];
	}
	void setEventInfo()
	{
		if(m_data[0]._09 == 0 || getEventActive()){
			m_EventInfo.SetActive(false);
			return;
		}
		// _11 goes through DateTime.Parse, which throws on a string it cannot read.
		DateTime temp = DateTime.Parse(m_data[0]._11);
		
		//日時
		TimeSpan ts = temp - DateTime.Now;
		if(ts.TotalSeconds >= 0)
		{
			// Shows the largest nonzero unit, rounded up by calcLimit, e.g. 2 days and 5 hours
			// displays 3 with the day suffix.
			if(ts.Days > 0)
			{
				m_LimitTime.text = "あと" + calcLimit(ts.Days,ts.Hours) + Localization.Get("Present_Receive_Limit_D");
			}
			else if(ts.Hours > 0)
			{
				m_LimitTime.text = "あと" + calcLimit(ts.Hours,ts.Minutes) + Localization.Get("Present_Receive_Limit_H");
			}
			else
			{
				m_LimitTime.text = "あと" + calcLimit(ts.Minutes,ts.Seconds) + Localization.Get("Present_Receive_Limit_M");
			}
			
		
			m_Description.text = getEventInfoText(m_data[0]._09);
		}
		else{
			m_EventInfo.SetActive(false);
		}
	}
	//true=開始前/終了前
	bool getEventActive()
	{
		//無料ならイベント無い
		if(m_data[0]._09 == 0)return false;
		
		DateTime begin;
		//開始の方が後なら「開始前」
		DateTime now = DateTime.Now;
		begin=DateTime.Parse(m_data[0]._10);
		TimeSpan ts = begin - now;
		//まだ開始前
		if(ts.TotalSeconds > 0)
		{
			begin=DateTime.Parse(m_data[0]._11);
			ts = begin - now;
			
			//終了前
			if(ts.TotalSeconds > 0)
			{
				return true;
			}
		}
		return false;
	}

	string getEventInfoText(int type)
	{
		string temp;
		
		// Indexes the event type list directly by type, so type must be a valid position in that
		// list.
		temp  = DataLoader.GetMasterData<EventTypeMaster>().list[type].name;
		
		return temp;
	}
	int calcLimit(int main,int sub)
	{
		//表示の時間に足りない部分があったら１ループ加算
		if(sub > 0)
		{
			// Any remainder rounds up, e.g. 0 hours and 30 minutes gives 1.
			main++;
		}
		return main;
	}
	//エリアボタンが押されたら
	//確定を促す
    public void pushSelectArea(GameObject obj)
    {
		// Taps are ignored without a parent, and also while the parent reports a touch, a walk or
		// a scroll button in progress.
		if(m_Parent == null)return;
		
		//連打禁止
		if( m_Parent.IsParentTouch )		return;
		//ワープ移動中は禁止
		if( m_Parent.IsWalk )				return;
		//スクロールボタン押下中はだめ。
		if( m_Parent.IsParentScrBtn )		return;

        NwDataDungeonNormalArea temp = getInfoData();
		// _04 goes to StartWalkAnim minus 1 but to the stage select unchanged; the walk callback
		// is empty.
		m_Parent.StartCoroutine(m_Parent.StartWalkAnim(temp._04 - 1, delegate { }));
        SingletonMonoBehaviour<SubMenu_ADV2_StageSelect>.Instance.setNormalStageData(m_Parent.CurWolrdID,temp._04,temp._06);
    }
	
	public void setRootObjInstance(GameObject obj)
	{
		// The route object starts hidden. This area also hides itself unless the new-area flag _00
		// equals 1. m_RootObjs must already exist, which setData ensures.
		obj.SetActive(false);
		if(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NewOpenArea_DATA._00 != 1)
		{
			gameObject.SetActive(false);
		}
		m_RootObjs.Add(obj);
		
	}
	public IEnumerator playAnim()
	{
		// IsRootAnim stays true until layer 0 of the animator reaches normalizedTime 1, so callers
		// can poll it to wait for the reveal.
		IsRootAnim = true;
		//表示ウエイト
		yield return new WaitForSeconds(1.0f);
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, m_AreaPopSound);
		m_Animator.enabled = true;
		gameObject.SetActive(true);
		
		while(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			yield return null;
		}
		m_Animator.enabled = false;
		IsRootAnim = false;
	}
	public List<GameObject> RootObjs { get { return m_RootObjs; } }

	public string AreaName{
		set{
			m_AreaName.text = value;
		}
	}
	public void setIconBG(int id)
	{
		string search = string.Format("MapIcon_{0:00}",id);
		m_MapIconBtn.normalSprite = search;
		m_MapIconBtn.hoverSprite = search;
		m_MapIconBtn.pressedSprite = search;
		m_MapIconBtn.disabledSprite = search;
		//BoxColliderサイズ変更
		if(m_MapIcon != null)
		{
			m_MapIcon.MakePixelPerfect();
			UISpriteData s = m_MapIcon.GetAtlasSprite();
			// m_ColAddSize is added to the height and the centre moves down by the same amount, so
			// the collider extends below the icon's base: height 100 with 20 added spans -20 to
			// 100.
			float y = s.height + m_ColAddSize;
			m_IconCol.size = new Vector3(s.width,y,0.0f);
			m_IconCol.center = new Vector3(0.0f,y/2 - m_ColAddSize,0.0f);
		}
	}
}
