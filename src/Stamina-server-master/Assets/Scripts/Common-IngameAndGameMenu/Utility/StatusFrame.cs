/*
 * Shows a card's status window, with its name, type, tribe, skill names, skill count, element icon
 * and buff icons, and fades it in and out as one unit. The frame renderer's alpha is the master
 * value: Awake starts it at 0, and Update copies it every frame onto every SpriteRenderer and
 * TextMesh under this object, so the fade only has to move that one alpha. FadeIn and FadeOut play
 * the object's legacy animation clip forward and backward. ForceOpen holds the window open for a
 * set time, and SetParam fills all content from a CardData.
 */
using UnityEngine;

public class StatusFrame : MonoBehaviour
{
	/// <summary>
	/// The numeric values index res_buffIcon, so the sprite array must follow this order.
	/// </summary>
	public enum BuffType
	{
		UP_ATTACK			= 0,
		UP_SKILLPOWER,
		UP_DEFENSE,
		DOWN_ATTACK,
		DOWN_SKILLPOWER,
		DOWN_DEFENSE,
		POISON,
		POISON_DEADLY,
		PARALYZE,
		PETRIFY,
		STUN,
	}

	public SpriteRenderer m_frame_Renderer;

	public SpriteRenderer m_charaIcon_Renderer;
	protected MaterialPropertyBlock MPB_chara;
	public TextMesh m_charaName_Mesh;
	
	public SpriteRenderer m_elementIcon_Renderer;
	protected MaterialPropertyBlock MPB_elementl;

	public SpriteRenderer m_typeIcon_Renderer;
	protected MaterialPropertyBlock MPB_type;
	
	public TextMesh m_activeSkillName_Mesh;
	public TextMesh m_standbySkillName_Mesh;
	public TextMesh m_skillCount_Mesh;

	public TextMesh m_CharaType_Mesh;
	public TextMesh m_CharaTribe_Mesh;

	public string	m_skillCountFormat;
	public TextMesh[]	m_SkillEx;

	/// <summary>
	/// isDisabledOpen blocks FadeIn and isDisabledClose blocks FadeOut. ForceOpen sets both and its
	/// timer clears the close lock. The open lock is cleared only by the delayed callback in
	/// FadeOut's tutorial branch.
	/// </summary>
	private bool isDisabledOpen = false;
	private bool isDisabledClose = false;

	public bool m_Fadein = false;

	[SerializeField]
	protected SpriteRenderer[] renderder_buffIcon;
	[SerializeField]
	protected Sprite[] res_buffIcon;
	[SerializeField]
	protected Sprite[] res_elementIcon;

	protected Texture2D temp_Texture = null;

	void Awake ()
	{
		MPB_chara		= new MaterialPropertyBlock ();
		MPB_elementl	= new MaterialPropertyBlock ();
		MPB_type		= new MaterialPropertyBlock ();

		Color color = m_frame_Renderer.color;
		color.a = 0;
		m_frame_Renderer.color = color;
		m_Fadein = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		FadeAnimation ();
	}

	// スキルウィンドウのフェードアニメーション
	private void FadeAnimation()
	{
		Color msFrameColor = m_frame_Renderer.color;
		
		// 子オブジェクトの
		SpriteRenderer[] children = transform.GetComponentsInChildren<SpriteRenderer>();
		foreach( SpriteRenderer child in children )
		{
			Color color = child.color;
			color.a = msFrameColor.a;
			child.color = color;

		}

		TextMesh[] text = transform.GetComponentsInChildren<TextMesh>();
		foreach( TextMesh text_ in text )
		{
			Color color = text_.color;
			color.a = msFrameColor.a;
			text_.color = color;
			
		}
	}

	public void ForceOpen( float time )
	{
		// Ignored while either lock is set or the window is already open, so a second call cannot
		// restart the timer.
		if( !isDisabledOpen && !isDisabledClose && !m_Fadein)
		{
			FadeIn();
			isDisabledOpen = true;
			isDisabledClose = true;
			StartCoroutine( Helper.WaitAction( time, ()=>{
				isDisabledClose = false;
				FadeOut();
			}));
		}
	}

	public void	FadeIn()
	{
		if( isDisabledOpen ){
			return;
		}

		if( m_Fadein )
			return;

		// Rewinding to 0 at speed 1 plays the open clip forward from its start.
		animation [animation.clip.name].time = 0;
		animation [animation.clip.name].speed = 1.0f;
		animation.Play ();

		m_Fadein = true;


		
		//チュートリアル用のスキルウィンドウを開いた事を知らせる処理.
		InGameTutorialManager.Instance.OnSkillWindowOpen();
	}

	public void	FadeOut()
	{
		if( isDisabledClose ){
			return;
		}

		if( ! m_Fadein )
			return;

		// Reverse playback starts from the clip's current time, so closing mid-open only undoes
		// what was shown. A time of 0 is treated as the end; for example, a 0.5 s clip then runs
		// backward from 0.5.
		float clipTime = animation [animation.clip.name].time;
		if( clipTime == 0 )
		{
			clipTime = animation [animation.clip.name].length;
		}
		LHDebug.Log ( "#### StatuFrame FadeOut() " + clipTime );
		animation [animation.clip.name].time = clipTime;
		animation [animation.clip.name].speed = -1.0f;
		animation.Play ();

		m_Fadein = false;

		if( InGameTutorialManager.Instance.isTutorial )
		{
			// Waits for the reverse playback plus 0.1 s before telling the tutorial that the
			// window is closed. OnSkillWindowBeginClose is sent at once.
			StartCoroutine( Helper.WaitAction( clipTime + 0.1f, () =>{
				InGameTutorialManager.Instance.OnSkillWindowClose();
				isDisabledOpen = false;
			} ) );
			InGameTutorialManager.Instance.OnSkillWindowBeginClose();								
		}
	}

	public void SetParam(CardData unit, int id_skillIcon )
	{
		// In multiplayer, the passed card is replaced by the local player's card at slot
		// id_skillIcon, taken from the network manager.
		if( InGameNetWorkManager.IsMulti() )
		{
			//カード情報の更新
			unit = InGameNetWorkManager.Instance.GetMyPlyaerInfo ( InGameNetWorkManager.Instance.UserId ).m_CardDatas [id_skillIcon];
		}

		CharaMaster.Param record = unit.CharaParam;

		// The count is shown only for cards with an active skill id above 0, and in multiplayer
		// only for slot 5.
		if (unit.SkillParam.id > 0)
		{
			if( InGameNetWorkManager.IsMulti() )
			{
				if( id_skillIcon == 5 )
				{
					m_skillCount_Mesh.text	 = string.Format(m_skillCountFormat, unit.skillCount);
				}
				else
				{
					m_skillCount_Mesh.text = string.Empty;
				}
			}
			else
			{
				m_skillCount_Mesh.text	 = string.Format(m_skillCountFormat, unit.skillCount);
			}
		}
		else
		{
			m_skillCount_Mesh.text	 = string.Empty;
		}

		// The standby line in m_SkillEx[0] always comes from the deck card at this slot in the
		// selected deck, not from unit.
		string ActiveUseNo = SingletonMonoBehaviour< CommonDataManager >.Instance.GetUseNo_5cards ( SingletonMonoBehaviour< CommonDataManager >.Instance.M_SelectDeck, id_skillIcon );

		CommonDataManager.cls_OneCardData cardData = SingletonMonoBehaviour< CommonDataManager >.Instance.GetCardData_Use ( ActiveUseNo );
		
		//スキル名を変更.
		string active_skillName = string.Empty;
		string standby_skillName = string.Empty;
		// m_IsMomonga cards take skill names from their own skill params. Other cards look them up
		// in the skill and standby master sheets by id.
		if( unit.m_IsMomonga )
		{
			m_SkillEx[0].characterSize = 7f;
			m_SkillEx[0].text = "SS ";

			m_SkillEx[0].text += cardData.M_StanbySkillId_1_Name;
			active_skillName = unit.SkillParam.name;
			standby_skillName = unit.StandBySkillParam.name;
		}
		else
		{
			m_SkillEx[0].characterSize = 7f;
			m_SkillEx[0].text = "SS ";
			m_SkillEx[0].text += cardData.M_StanbySkillId_1_Name;
			
			var skill_master = DataLoader.GetMasterData< SkillMaster >();
			var stand = DataLoader.GetMasterData< StandBySkillMaster >();
			active_skillName = skill_master.sheets[ 0 ].list[ unit.SkillID.GetHashCode() ].name;
			standby_skillName = stand.sheets[ 0 ].list[ unit.StandBySkillId ].name;		
		}
		
		// In multiplayer, the active skill name is blanked for every card that is not m_IsMomonga.
		if (InGameNetWorkManager.IsMulti())
		{
			if(unit.m_IsMomonga)
				m_activeSkillName_Mesh.text		 = active_skillName;
			else
				m_activeSkillName_Mesh.text = string.Empty;
		}
		else
		{
			m_activeSkillName_Mesh.text		 = active_skillName;
		}
		m_standbySkillName_Mesh.text	 = standby_skillName;
		m_charaName_Mesh.text     = record.name;
		m_CharaTribe_Mesh.text =  GetTribeName(record.tribe); 
		m_CharaType_Mesh.text  =   GetTypeName(record.type);

		// バフアイコンの状態を更新
		UpdateBuffIcons ( unit );

		UpdateElementIcon( unit );

	}

	/// <summary>
	/// Both name helpers map an enum to its display label. For any value without a case, they log
	/// an error and return an empty string.
	/// </summary>
	private string GetTypeName(CharaMaster.Type type)
	{
		switch(type)
		{
		case CharaMaster.Type.None:
			return "なし";
		case CharaMaster.Type.Strength: 
			return "体力";
		case CharaMaster.Type.Attack: 
			return "攻撃";
		case CharaMaster.Type.Recovery: 
			return "回復";
		case CharaMaster.Type.Skill: 
			return "スキル";
		case CharaMaster.Type.Support: 
			return "サポート";
		case CharaMaster.Type.Strengthening: 
			return "強化";
		case CharaMaster.Type.Evolution: 
			return "進化";
		case CharaMaster.Type.PlusStrengthening: 
			return "プラス強化";
		case CharaMaster.Type.SkillStrengthening: 
			return "スキル強化";
		case CharaMaster.Type.Sale: 
			return "売却";
		default:
			UnityEngine.Debug.LogError("不正なtype");
			return string.Empty;
		}
	}
	
	private string GetTribeName(CharaMaster.Tribe tribe)
	{
		switch(tribe)
		{
		case CharaMaster.Tribe.None: 
			return "なし";
		case CharaMaster.Tribe.Plant: 
			return "植物";
		case CharaMaster.Tribe.Insect:
			return "蟲";
		case CharaMaster.Tribe.Dragon:
			return "ドラゴン";
		case CharaMaster.Tribe.God:
			return "神";
		case CharaMaster.Tribe.Beast    :
			return "獣";
		case CharaMaster.Tribe.Cryptid:
			return "幻獣";
		case CharaMaster.Tribe.RabidFang: 
			return "魔獣";
		case CharaMaster.Tribe.DemiHuman: 
			return "亜人";
		case CharaMaster.Tribe.Magus: 
			return "魔人";
		case CharaMaster.Tribe.Satan: 
			return "魔王";
		case CharaMaster.Tribe.Demon: 
			return "魔";
		case CharaMaster.Tribe.Devil: 
			return "魔動";
		case CharaMaster.Tribe.Puppet: 
			return "人形";
		case CharaMaster.Tribe.OldDocuments: 
			return "古文書";
		default:
			UnityEngine.Debug.LogError("不正なtribe");
			return string.Empty;
		}
	}

	private void UpdateBuffIcons ( CardData unit )
	{
		var buffList = new System.Collections.Generic.List< StatusFrame.BuffType >();


		// Poison comes from the player-wide ailment state, not from the card.
		var statusAilment = SingletonMonoBehaviour< PlayerStatusAilement >.Instance;

		if ( statusAilment.isPoison ) {
			buffList.Add( StatusFrame.BuffType.POISON );
		}

		if ( unit.isStun ) {
			buffList.Add( StatusFrame.BuffType.STUN );
		}

		if ( unit.isUP_Attack ) {
			buffList.Add( StatusFrame.BuffType.UP_ATTACK );
		}
		if ( unit.isUP_SkillPower ) {
			buffList.Add( StatusFrame.BuffType.UP_SKILLPOWER );
		}
		// The damage-to-player flags map inversely: more damage shows DOWN_DEFENSE and less damage
		// shows UP_DEFENSE.
		if ( unit.isUP_DamageToPlayer ) {
			buffList.Add( StatusFrame.BuffType.DOWN_DEFENSE );
		}

		if ( unit.isDown_Attack ) {
			buffList.Add( StatusFrame.BuffType.DOWN_ATTACK );
		}
		if ( unit.isDown_SkillPower ) {
			buffList.Add( StatusFrame.BuffType.DOWN_SKILLPOWER );
		}
		if ( unit.isDown_DamageToPlayer ) {
			buffList.Add( StatusFrame.BuffType.UP_DEFENSE );
		}

		// Buffs fill the slots left to right in the order they were added, and each sprite is
		// picked by the BuffType's numeric value. Surplus slots are cleared and surplus buffs are
		// dropped. For example, poison plus attack up with three slots gives sprites 6, then 0,
		// then none.
		for ( int i = 0; i < renderder_buffIcon.Length; i++ ) {
			if ( i < buffList.Count ) {
				renderder_buffIcon[i].sprite = res_buffIcon[ buffList[i].GetHashCode() ];
			} else {
				renderder_buffIcon[i].sprite = null;
			}
		}
	}

	private void UpdateElementIcon ( CardData unit )
	{
		int index;
		CharaMaster.Element element = unit.GetCharacterElement();

		// Fire to Dark map to res_elementIcon slots 0 to 4. Any other element logs an error and
		// falls back to slot 0.
		switch( element ) {
		
		case CharaMaster.Element.Fire:
			index = 0;
			break;
		case CharaMaster.Element.Water:
			index = 1;
			break;
		case CharaMaster.Element.Wind:
			index = 2;
			break;
		case CharaMaster.Element.Light:
			index = 3;
			break;
		case CharaMaster.Element.Dark:
			index = 4;
			break;
		default:
			UnityEngine.Debug.LogError ( "不正なelement : element = " + element.ToString()  );
			
			index = 0;
			break;
		}
		
		m_elementIcon_Renderer.sprite = res_elementIcon[ index ];
	}

}
