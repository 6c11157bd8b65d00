/*
 * Colours and animates a standby-skill label. SetSkillId picks the skill and hides the label,
 * SetLabelColor asks the effect controller for text and outline colours from the standby skill
 * master, and PlayAnimAppear, PlayAnimUp and LabelFadeStart play it. The label and animator are
 * fetched only in Start, so every other method relies on Start having run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillLabelColorChange : MonoBehaviour
{
	private UILabel m_UseLabel	= null;
	private int m_SkillId = 0;

	private Animator m_Anim = null;
	// Use this for initialization
	void Awake()
	{
		
	}
	
	void Start()
	{
		m_UseLabel = this.gameObject.GetComponent<UILabel>();
		m_Anim = this.gameObject.GetComponent<Animator>();
	}

	public void SetSkillId( int id )
	{
		m_SkillId = id;

		ResetAnim();
    }

	public void SetLabelColor()
	{
       StandBySkillMaster	SBSkillMasterData = DataLoader.GetMasterData<StandBySkillMaster>();

		Color UseLabelColor;
		UseLabelColor = new Color();

		Color UseLabelEffectColor;
		UseLabelEffectColor = new Color();

		SingletonMonoBehaviour<EffectController>.Instance.SkillCharaColor(ref UseLabelColor,ref UseLabelEffectColor, SBSkillMasterData, m_SkillId);


		m_UseLabel.color = UseLabelColor;
		m_UseLabel.effectColor = UseLabelEffectColor;
    }

	public void PlayAnimAppear()
	{
		m_Anim.enabled = true;
		m_UseLabel.enabled = true;

		m_UseLabel.SetAlpha(1f);
		m_Anim.Play("Label_StandbySkill");
	}
    public void PlayAnimUp()
    {
        m_Anim.Play("Label_StandbySkill_");
    }
	
	public void ResetAnim()
	{
		m_Anim.Play("New State");
		m_Anim.enabled = false;
		m_UseLabel.enabled = false;
	}

	/// <summary>
	/// Reports the end once layer 0 reaches normalizedTime 1, or at once when there is no animator,
	/// and then drops the label alpha to 0.001.
	/// </summary>
	public bool IsPlayAnimEnd()
	{
		if (m_Anim != null)
		{
			if( m_Anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f )
			{
				return false;
			}
		}

		Color color = m_UseLabel.color;
		m_UseLabel.color = new Color(color.r,color.g,color.b,0.001f);

		return true;
	}
	
	public IEnumerator PlayAnimWait()
	{
		while( !IsPlayAnimEnd() )
		{
			yield return 0;
		}
		yield break;
	}

	/// <summary>
	/// Runs the label fade and the end wait side by side; the wait sets the near-zero alpha when
	/// the animation finishes.
	/// </summary>
	public void LabelFadeStart()
	{
		StartCoroutine(m_UseLabel.FadeOut(0.60f, 1f, 0f ));
		StartCoroutine(PlayAnimWait());
    }
}
