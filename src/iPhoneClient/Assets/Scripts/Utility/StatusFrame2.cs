/*
 * Fills an in-game character frame built from UI2DSprite and UILabel widgets, and fades it with
 * the object's animation played forward or reversed through AnimationUtil. m_Fadein makes repeated
 * FadeIn or FadeOut calls do nothing.
 */
using UnityEngine;

/// <summary>
/// インゲームに表示されてる、フレームと情報
/// </summary>
public class StatusFrame2 : MonoBehaviour
{
	
	public UI2DSprite m_charaIcon_Renderer;
	protected MaterialPropertyBlock MPB_chara;
	public UILabel m_charaName_label;
	
	public UI2DSprite m_elementIcon_Renderer;
	protected MaterialPropertyBlock MPB_elementl;
	
	public UI2DSprite m_typeIcon_Renderer;
	protected MaterialPropertyBlock MPB_type;
	
	public UILabel m_skillName_label;
	public UILabel m_skillCount_label;
	
	public bool m_Fadein = false;
	
	void Awake ()
	{
		
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void FadeIn()
	{
		if( m_Fadein )
			return;
		
		AnimationUtil.NormalOrderPlay (animation);
		
		m_Fadein = true;
		
	}
	
	public void FadeOut()
	{
		if( ! m_Fadein )
			return;
		
		AnimationUtil.ReversePlay (animation);
		
		m_Fadein = false;
	}
	
	public void SetParam(CardData data)
	{
		CharaMaster.Param record = data.CharaParam;
		var charaData = DataLoader.GetMasterData<CharaMaster>();
		
		Texture2D iconTexture;
		
		// The icon texture comes from an asset bundle when the network config allows it, and
		// otherwise from ResourceManager. The new sprite reuses the current sprite's rect, with
		// its pivot at the top-right corner.
		if ( SingletonMonoBehaviour< NetworkManager >.Instance.Config.IsAvailableAB ) {
			
			iconTexture = SingletonMonoBehaviour< AssetBundleHelper >.Instance.LoadGameUnitIcon<Texture2D>( record.iconTexName );
			
		} else {
			iconTexture = ResourceManager.LoadTexture(record.iconTexName );
		}
		
		m_charaIcon_Renderer.nextSprite = Sprite.Create(
			iconTexture,
			m_charaIcon_Renderer.sprite2D.rect,
			new Vector2(1f,1f)
			);
		
		m_charaName_label.text     = charaData.sheets[0].list[record.id].name;
		
		m_elementIcon_Renderer.nextSprite = Sprite.Create( 
			CardResourceManager.LoadTexture_Elementl(record.element),
			m_elementIcon_Renderer.sprite2D.rect,
			new Vector2(1f,1f)
			);
		
		var skilldata = DataLoader.GetMasterData<SkillMaster>();
		
		m_skillName_label.text = skilldata.sheets[0].list[record.id_activeSkill].name;
		
		// The label's current text serves as the format string, so it must still hold its
		// placeholder when SetParam runs.
		m_skillCount_label.text = string.Format(m_skillCount_label.text, data.skillCount);
	}
}
