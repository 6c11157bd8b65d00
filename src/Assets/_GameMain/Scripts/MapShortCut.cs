/*
 * Shows one map shortcut entry. setData stores the list index and press callback, picks the button
 * sprites by world number, and sets the world label and icon atlas. pushItem later passes that
 * index to the callback and does nothing if no callback was set.
 */
using UnityEngine;

public class ShortCutListItem : MonoBehaviour 
{
	private MapShortCut.PushShortCutItem			m_del	= null;
	
	//パーツ
	[SerializeField]
	private UISprite    	m_Icon;
	[SerializeField]
	private UIButton	    m_IconBtn;
	[SerializeField]
	private UILabel		    m_WorldName;

	//リスト番号
	private int				m_idx;
	
	void Awake () 
	{
	}

	void Start () 
	{
	}

	//ショートカットアイテム情報をセット
	public void setData(int idx,int worldIdx, MapShortCut.PushShortCutItem del =null)
	{
		m_idx	= idx;
		m_del 	= del;
		
		//アイコン画像切り替え
		string name = string.Format("Shortcut_AreaImg{0:00}",worldIdx);
		m_IconBtn.normalSprite	 = name;
		m_IconBtn.hoverSprite  = name;
		m_IconBtn.pressedSprite = name;
		m_IconBtn.disabledSprite= name;
		
        m_WorldName.text = "ワールド" + worldIdx.ToString();

		if(m_Icon != null){
		    UIAtlas atlas = AssetBundleHelper.Instance.Load<UIAtlas>("MainMenuAreaIcon", "MapIconAtlas");
		    if(atlas != null){
	            m_Icon.atlas    = atlas;
            }
        }
	}
	
	//このアイテムが押された時の挙動
	public void pushItem()
	{
		if( m_del != null )
		{
			m_del(m_idx);
		}
	}
}
