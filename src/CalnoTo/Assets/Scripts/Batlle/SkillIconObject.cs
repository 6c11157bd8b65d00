/*
 * Drives one skill icon sprite in battle. It loads the icon image from an asset bundle or from
 * local resources, tints and darkens its own material copies, shows a count number, and plays
 * animator states and whiteness flashes. Awake must run first, because it builds the two property
 * blocks, clones both materials and sets the starting height that the other methods rely on.
 * SetParam binds the card data and master rows that GetCardData, Master and Skill later return.
 * Image and flash changes go through the MPBIcon property block, which overrides per-renderer
 * values without editing the material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillIconObject : MonoBehaviour {
	public SpriteRenderer TypeRenderer;
	
	protected MaterialPropertyBlock MPB;
	protected MaterialPropertyBlock MPBIcon;

	public NumberObject Numobj;
    public NumberObject TurnCount;

    public CharaMaster.Param Master { get; protected set; }

	protected CardData Data;

	public SpriteRenderer IconRenderer { get; protected set; }

	public SkillMaster.Param Skill { get; protected set; }

	public Texture2D Texture { get; protected set; }

	public bool isMove;
    protected int CurTrunCount = -1;					// 前回のカードデータのスキルカウントを保存

	public BufIconAnimState	m_BufIconObject	= null;		    // バフィコンオブジェクト

    /// <summary>
    /// Every PlayAnimator_ method sets this animator's speed before starting a named state, so a
    /// speed passed once carries over to later states until another call changes it.
    /// </summary>
    [SerializeField]
    private Animator animatorSign = null;			        		// アニメーター.

    private float _speed_onFitIntoFrame = 1.0f;                     // 大枠に収まるまでのアニメーションスピード
    /// <summary>
    /// Read-only, and nothing in this class changes it from 1.
    /// </summary>
    public float speed_onFitIntoFrame { get {   return _speed_onFitIntoFrame; } }

    public void PlayAnimator_ScaleUpSign(float speed = 1.0f)
    {
        animatorSign.speed = speed;
        animatorSign.Play("ScaleUp");
    }

    public void PlayAnimator_ScaleDownSign(float speed = 1.0f)
    {
        animatorSign.speed = speed;
        animatorSign.Play("ScaleDown");
    }

    public void PlayAnimator_FitIntoFrame(float speed = 1.0f)
    {
        animatorSign.speed = speed;
        animatorSign.Play("FitIntoFrame");
    }

    public void PlayAnimator_PuruPuru(float speed = 1.0f)
    {
        animatorSign.speed = speed;
        animatorSign.Play("SkillIconPuruPuru");
    }

    /// <summary>
    /// Freezes the sign animator at speed 0, puts the scale back to one and jumps to the empty
    /// default state.
    /// </summary>
    private void _StopAnimator_PuruPuru()
    {
        animatorSign.speed = 0.0f;
        transform.localScale = Vector3.one;
        animatorSign.Play("New State");
    }

    private void Awake()
	{
		MPB = new MaterialPropertyBlock();
		MPBIcon = new MaterialPropertyBlock();

		// Uses the legacy renderer property; the icon's own renderer must be a SpriteRenderer or
		// the cast yields null.
		IconRenderer = gameObject.renderer as SpriteRenderer;
        // Cloning both materials gives this icon private copies, so SetColor on sharedMaterial
        // tints only this icon and not every icon sharing the asset.
        IconRenderer.sharedMaterial = (Material)Material.Instantiate(IconRenderer.sharedMaterial);
		TypeRenderer.sharedMaterial = (Material)Material.Instantiate(TypeRenderer.sharedMaterial);

        // Icons start fully transparent until a later SetColor call.
        SetColor(Color.clear);

        if (Numobj == null)
        {
            Numobj = GetComponentInChildren<NumberObject>();
        }

        IconRenderer.SetPropertyBlock(MPBIcon);

        // In multiplayer during the attack phase the current height is kept; in every other case
        // the icon is moved to the attack-phase height.
        if (InGameNetWorkManager.IsMulti())
        {
            if (SingletonMonoBehaviour<InGameManager>.Instance.NowPhase == InGameManager.E_PHASE.ATTACK)
            {
                //！ バススキルではなく通常スキルを使用した為変更禁止
            }
            else
            {
                this.transform.SetPosY(InGameCardManager.y_SkillIcon_PhaseAttaack);
            }
        }
        else
        {
            this.transform.SetPosY(InGameCardManager.y_SkillIcon_PhaseAttaack);
        }
	}

    private void Update()
    {
        // Keeps CurTrunCount equal to the bound card's skillCount, holding the last value seen.
        if (Data != null)
        {
            if( Data.skillCount != CurTrunCount )
            {
                CurTrunCount = Data.skillCount;
            }
        }
    }

	/// <summary>
	/// Writes _Color on the per-icon material copies made in Awake, for both the icon and the type
	/// badge.
	/// </summary>
	public void SetColor(Color c)
	{
		IconRenderer.sharedMaterial.SetColor("_Color", c);
		TypeRenderer.sharedMaterial.SetColor("_Color", c);
	}

	public void SetDarkness(float val)
	{
		IconRenderer.material.SetFloat("_Darkness", val);
		TypeRenderer.material.SetFloat("_Darkness", val);
    }

	// 次回発動と発動可能スキル数の表示　0の時は表示しない
	public void SetCount(int num)
	{
		if (num > 0) {
			Numobj.gameObject.SetActive(true);
			Numobj.SetNumber(num);
		} else {
            Numobj.gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// Loads by name from an asset bundle when the network config allows bundles, otherwise from
	/// local resources; clearing first also drops any earlier whiteness value.
	/// </summary>
	public void SetIconTexture(string iconTexName)
	{
		MPBIcon.Clear();
		
		Texture2D img;

		if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB)
		{
            img = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadGameUnitIcon<Texture2D>(iconTexName);
		}
		else
		{
			img = ResourceManager.LoadTexture(iconTexName);
		}
		
		MPBIcon.AddTexture("_MainTex", img);
		IconRenderer.SetPropertyBlock(MPBIcon);

	}

	public void SetIconTexture(Texture texture)
	{
		MPBIcon.Clear();
		MPBIcon.AddTexture("_MainTex", texture );
		IconRenderer.SetPropertyBlock(MPBIcon);

	}

	/// <summary>
	/// Battle icons swap the renderer's sprite directly, while other icons keep the sprite and
	/// override _MainTex through MPBIcon. With isAttack false the empty icon is shown instead. The
	/// bound skill comes from the card data in multiplayer, otherwise from the first skill master
	/// sheet indexed by param.id_activeSkill.
	/// </summary>
	public void SetParam(CharaMaster.Param param,CardData data, bool isAttack = true, bool battle = false)
	{
		MPBIcon.Clear();
		
		Texture2D img;
		
		if (battle)
		{
			Sprite spr ;

			if(isAttack)
			{
				if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB)
				{
					if( data.m_IsMomonga == true )
					{
						spr = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadGameUnitIcon<Sprite>(param.iconTexName);
					}
					else
					{
						spr = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadGameUnitIcon<Sprite>(param.iconTexName);
					}
				}
				else
				{
					spr = ResourceManager.LoadSprite(param.iconTexName);
				}
			}
			else
			{
				 spr = ResourceManager.LoadSprite("card/icon/icon_empty");
			}
			IconRenderer.sprite = spr;
		}
		else
		{
			if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB)
			{
				img = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadGameUnitIcon<Texture2D>(param.iconTexName);
			}
			else
			{
				img = ResourceManager.LoadTexture(param.iconTexName);
			}
			MPBIcon.AddTexture("_MainTex", img );
			
			Debug.Log("=================================== 8. iconTexName: " + param.iconTexName);
			

			if (!isAttack) 
			{
				// The texture loaded above is discarded here and replaced with the empty icon.
				MPBIcon.Clear();
				MPBIcon.AddTexture("_MainTex", ResourceManager.LoadTexture("card/icon/icon_empty") );
			}
			
			IconRenderer.SetPropertyBlock(MPBIcon);
			
			MPB.Clear();
		}
		
		SkillMaster sm = DataLoader.GetMasterData<SkillMaster>();
		
		if(InGameNetWorkManager.IsMulti())
		{
			Skill = data.SkillParam;
		}
		else
		{
			Skill = sm.sheets[0].list[param.id_activeSkill];
		}
		
		Data = data;
		Master = param;

		// An id of 0 hides the type badge, number and turn count; this method never re-activates
		// them.
		if (param.id == 0)
		{
			TypeRenderer.gameObject.SetActive(false);
			Numobj.gameObject.SetActive(false);
			TurnCount.gameObject.SetActive(false);
        }
	}

	public void SetEmpty()
	{
		MPBIcon.Clear();
        MPBIcon.AddTexture("_MainTex", ResourceManager.LoadTexture("card/icon/icon_empty") );
		IconRenderer.SetPropertyBlock(MPBIcon);
	}

	public CardData GetCardData()
	{
		if (Data == null)
			return null;

		return Data;
	}

	public void SetCardData(CardData data)
	{
		Data = data;
	}

	/// <summary>
	/// Hides the icon by pushing it to z 1000 instead of deactivating it, so the object stays
	/// active and its coroutines and animator keep running.
	/// </summary>
	public void SetVisible(bool state)
	{
        if (ResumeDataManager.isResume && ResumeDataManager.isDisableRefreshSkillIconShow) return;		// リプレイが不可視の場合はリプレイ時は不可視にしておく

        if( state ) 
        {
            this.transform.SetPosZ(0.0f);
        }
        else
        {
            this.transform.SetPosZ(1000.0f);
        }
    }
	public void SetRendererEnable(bool enable)
	{
        if (ResumeDataManager.isResume && ResumeDataManager.isDisableRefreshSkillIconShow) return;		// リプレイが不可視の場合はリプレイ時は不可視にしておく
		IconRenderer.enabled = enable;
	}
	
	[ContextMenu("点滅")]
	void PlayFlash_()
	{
		StartCoroutine(PlayFlash());
	}

    /// <summary>
    /// Whiteness is forced to 1 for three frames and then back to 0; because AddFloat writes into
    /// MPBIcon, the _MainTex override stays in place.
    /// </summary>
    public IEnumerator PlayFlash()
    {
        LHDebug.Log("PlayFlash");
        MPBIcon.AddFloat("_Whiteness", 1f);
        IconRenderer.SetPropertyBlock(MPBIcon);
        yield return null;
        yield return null;
        yield return null;
        MPBIcon.AddFloat("_Whiteness", 0f);
        IconRenderer.SetPropertyBlock(MPBIcon);
    }

    /// <summary>
    /// t rises by deltaTime*scale_time each frame, so the flash lasts about 1/scale_time seconds.
    /// With scale_time 3 at 60 fps, t grows by 0.05 a frame, giving about 20 frames while whiteness
    /// falls from scale_amp toward 0.
    /// </summary>
    public IEnumerator PlayFlash_Slow( float scale_time = 3f, float scale_amp = 1.0f )
    {
        float t = 0.0f;

        while (t < 1.0f)
        {
            float val = Mathf.Lerp(1f, 0f, t)*scale_amp;
            MPBIcon.AddFloat("_Whiteness", val);
            IconRenderer.SetPropertyBlock(MPBIcon);
			
			t += Time.deltaTime * scale_time;
			
			yield return null;
		}

        // Ends at exactly 0, since the last value inside the loop is still above 0.
        MPBIcon.AddFloat("_Whiteness", 0f);
		IconRenderer.SetPropertyBlock(MPBIcon);
        yield return null;
	}
}
