/*
 * Shows the party's strengthening and weakening status icons with their remaining-turn counts,
 * polling the PlayerStatusAilement singleton every frame. Update first runs StatusUpdate to read
 * the current state. It then hides an icon whose state is NONE, or shows the icon and reloads its
 * texture only when the state differs from the one last drawn. Awake gives each icon's sprite its
 * own material copy, and textures are set through a MaterialPropertyBlock.
 */
using UnityEngine;

public class StateIconObject : MonoBehaviour
{
	public GameObject PartyStrengtheningIcon;
	public GameObject PartyWeakeningIcon;
	public NumberObject StrengthTurnCount;
	public NumberObject WeakTurnCount;

	protected SpriteRenderer PartyrStrengthSprite;
	protected SpriteRenderer PartyWeakSprite;
	protected MaterialPropertyBlock PartyrStrengthMPB;
	protected MaterialPropertyBlock PartyWeakMPB;

	private PlayerStatusAilement.STATUS PartyrStrengthStateNum;
	private PlayerStatusAilement.STATUS PartyWeakStateNum;
	private PlayerStatusAilement.STATUS PartyrStrengthStateOldNum;
	private PlayerStatusAilement.STATUS PartyWeakStateOldNum;
	private int PartyrStrengthTurnCountNum;
	private int PartyWeakTurnCountNum;

	private void Awake()
	{
		PartyrStrengthMPB = new MaterialPropertyBlock();
		PartyWeakMPB = new MaterialPropertyBlock();

		PartyrStrengthSprite = this.PartyStrengtheningIcon.gameObject.GetComponent<SpriteRenderer>();
		PartyWeakSprite = this.PartyWeakeningIcon.gameObject.GetComponent<SpriteRenderer>();

		// Instantiating the shared material gives each sprite its own copy, so SetColor, which
		// writes through sharedMaterial, tints only these two sprites and not every renderer that
		// uses the original.
		this.PartyrStrengthSprite.sharedMaterial = UnityEngine.Object.Instantiate(this.PartyrStrengthSprite.sharedMaterial) as Material;
		this.PartyWeakSprite.sharedMaterial = UnityEngine.Object.Instantiate(this.PartyWeakSprite.sharedMaterial) as Material;
	}

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
		this.StatusUpdate();
		if (this.PartyrStrengthStateNum == PlayerStatusAilement.STATUS.NONE)
		{

			this.PartyStrengtheningIcon.SetActive(false);
		}
		else
		{
			// The Old field caches the last state drawn, so the texture is loaded only when the
			// state changes, not every frame.
			if (this.PartyrStrengthStateNum != this.PartyrStrengthStateOldNum)
			{
				this.PartyStrengtheningIcon.SetActive(true);
				this.SetParamStrength(this.PartyrStrengthStateNum);
				this.PartyrStrengthStateOldNum = this.PartyrStrengthStateNum;
			}

			// The turn count is shown only while it is positive; a count of 0 hides the number.
			if (this.PartyrStrengthTurnCountNum > 0)
			{
				this.StrengthTurnCount.gameObject.SetActive(true);
				this.StrengthTurnCount.SetNumber(this.PartyrStrengthTurnCountNum, false);
			}
			else
			{
				this.StrengthTurnCount.gameObject.SetActive(false);
			}
		}

		if (this.PartyWeakStateNum == PlayerStatusAilement.STATUS.NONE)
		{
			this.PartyWeakeningIcon.SetActive(false);
		}
		else
		{
			if (this.PartyWeakStateNum != this.PartyWeakStateOldNum)
			{
				this.PartyWeakeningIcon.SetActive(true);
				this.SetParamWeak(this.PartyWeakStateNum);
				this.PartyWeakStateOldNum = this.PartyWeakStateNum;
			}
			if (this.PartyWeakTurnCountNum > 0)
			{
				this.WeakTurnCount.gameObject.SetActive(true);
				this.WeakTurnCount.SetNumber(PartyWeakTurnCountNum, false);
			}
			else
			{
				this.WeakTurnCount.gameObject.SetActive(false);
			}
		}
	}

	public void SetColor(Color c)
	{
		this.PartyrStrengthSprite.sharedMaterial.SetColor("_Color", c);
		this.PartyWeakSprite.sharedMaterial.SetColor("_Color", c);
	}

	public void SetParamStrength(PlayerStatusAilement.STATUS num)
	{
		this.PartyrStrengthMPB.Clear();
		// The status value is zero-padded to two digits; for example, a status whose int value is
		// 7 loads StateIconTexture/stateIcon_07.
		Texture2D iconTexture = ResourceManager.LoadTexture(string.Format("StateIconTexture/stateIcon_{0:00}", (int)num));
		this.PartyrStrengthMPB.AddTexture("_MainTex", iconTexture);
		this.PartyrStrengthSprite.SetPropertyBlock(this.PartyrStrengthMPB);
	}

	public void SetParamWeak(PlayerStatusAilement.STATUS num)
	{
		this.PartyWeakMPB.Clear();
		Texture2D iconTexture = ResourceManager.LoadTexture(string.Format("StateIconTexture/stateIcon_{0:00}", (int)num));
		this.PartyWeakMPB.AddTexture("_MainTex", iconTexture);
		this.PartyWeakSprite.SetPropertyBlock(this.PartyWeakMPB);

	}
	
	private void StatusUpdate()
	{
		// turnleft is read every frame and is overwritten with 0 below when no weakening state is
		// active.
		this.PartyWeakTurnCountNum = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.turnleft;

		// Only one weakening state is shown, in this priority order: poison field, then poison
		// stock, then dark, then slow.
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.isPoisonField)
		{
			this.PartyWeakStateNum = PlayerStatusAilement.STATUS.POISON_FIELD;
		}
		else if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.isPoisonStock)
		{
			this.PartyWeakStateNum = PlayerStatusAilement.STATUS.POISON_STOCK;
		}
		else if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.isDark)
		{
			this.PartyWeakStateNum = PlayerStatusAilement.STATUS.DARK;
		}
		else if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.isSlow)
		{
			this.PartyWeakStateNum = PlayerStatusAilement.STATUS.SLOW;
		}
		else
		{
			this.PartyWeakStateNum = PlayerStatusAilement.STATUS.NONE;
			this.PartyWeakTurnCountNum = 0;
			// Resetting Old to NONE means that when a weakening returns, even the same one as
			// before, it differs from Old, so Update reactivates the icon and reloads its texture.
			this.PartyWeakStateOldNum = PlayerStatusAilement.STATUS.NONE;
		}
	}
}
