/*
 * Drives one stat row of the mix screen, made of a current-value label, a predicted-value label
 * and a difference label. Localized format strings are fetched on first use and cached in fields.
 * Awake stores the two labels' original colors so later updates can switch the predicted label
 * between the "gain" color and the normal one. M_Befor stores the baseline that EffectAddText
 * compares against.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubMenu_Mix_LabelSet : MonoBehaviour
{
	private string m_mix_Pred_3;

	private string m_mix_Add_3;

	private string m_mix_Pred_5;

	private string m_mix_Add_5;

	private string m_mix_Non;

	private string m_mix_Max;

	public UILabel m_Now;

	private Color m_NowColor;

	public UILabel m_ADD;

	private int m_AddAfterPram;

	private Color m_AddColor;

	public Animation m_AddAnim;

	private int m_Befor;

	public UILabel m_DIFF;

	private string M_mix_Pred_3
	{
		get
		{
			// A null field means the string has not been fetched yet, so Localization.Get runs
			// once per string.
			if (m_mix_Pred_3 == null)
			{
				m_mix_Pred_3 = Localization.Get("mix_Pred_3");
			}
			return m_mix_Pred_3;
		}
	}

	private string M_mix_Add_3
	{
		get
		{
			if (m_mix_Add_3 == null)
			{
				m_mix_Add_3 = Localization.Get("mix_Add_3");
			}
			return m_mix_Add_3;
		}
	}

	private string M_mix_Pred_5
	{
		get
		{
			if (m_mix_Pred_5 == null)
			{
				m_mix_Pred_5 = Localization.Get("mix_Pred_5");
			}
			return m_mix_Pred_5;
		}
	}

	private string M_mix_Add_5
	{
		get
		{
			if (m_mix_Add_5 == null)
			{
				m_mix_Add_5 = Localization.Get("mix_Add_5");
			}
			return m_mix_Add_5;
		}
	}

	private string M_mix_Non
	{
		get
		{
			if (m_mix_Non == null)
			{
				m_mix_Non = Localization.Get("mix_Non");
			}
			return m_mix_Non;
		}
	}

	private string M_mix_Max
	{
		get
		{
			if (m_mix_Max == null)
			{
				m_mix_Max = Localization.Get("mix_Max");
			}
			return m_mix_Max;
		}
	}

	public int M_Befor
	{
		set
		{
			m_Befor = value;
		}
	}

	private void Awake()
	{
		// These starting colors are the only record of the defaults, because later calls overwrite
		// m_ADD.color.
		m_NowColor = m_Now.color;
		m_AddColor = m_ADD.color;
	}

	public void Init()
	{
		m_DIFF.gameObject.SetActive(false);
	}

	public void NonState()
	{
		m_Now.text = M_mix_Non;
		m_ADD.text = M_mix_Non;
		m_DIFF.gameObject.SetActive(false);
	}

	public void MaxState()
	{
		m_Now.text = M_mix_Max;
		m_ADD.text = M_mix_Max;
		m_DIFF.gameObject.SetActive(false);
	}

	public void PredictionUpdate(CommonDataManager.cls_OneCardData card, int _add, int _base)
	{
		// With _add 3 and _base 10, ADD shows the Pred_5 format with 13 in the gain color and DIFF
		// shows 3. With _add 0, ADD shows "10" in the normal color and DIFF is hidden.
		if (_add > 0)
		{
			m_ADD.text = string.Format(M_mix_Pred_5, _add + _base);
			m_ADD.color = m_AddColor;
		}
		else
		{
			m_ADD.text = _base.ToString();
			m_ADD.color = m_NowColor;
		}
		m_DIFF.text = string.Format(M_mix_Add_5, _add);
		m_DIFF.gameObject.SetActive(_add > 0);
	}

	public void PredictionUpdate(CommonDataManager.cls_OneCardData card, int _add, int _base, int _max)
	{
		PredictionUpdate(card, _add, _base);
		// The cap only replaces the predicted text. With base 8, add 3 and max 10, 11 >= 10 shows
		// the Max text while DIFF still shows 3.
		if (_add + _base >= _max)
		{
			m_ADD.text = M_mix_Max;
		}
	}

	public void EffectAddText(int _base)
	{
		// The gain is measured against the value set through M_Befor. For example, Befor 5 and
		// _base 8 give 3, so ADD shows 8 and DIFF shows 3. A zero or negative gain only restores
		// the normal color.
		int num = _base - m_Befor;
		if (num > 0)
		{
			m_ADD.gameObject.SetActive(true);
			m_ADD.text = string.Format(M_mix_Pred_5, _base);
			m_ADD.color = m_AddColor;
			// The animation is optional, so the Unity object test skips playback when none is
			// assigned.
			if ((bool)m_AddAnim)
			{
				m_AddAnim.Play();
			}
			StartCoroutine(AddTextCntUp(_base));
			m_DIFF.text = string.Format(M_mix_Add_5, num);
			m_DIFF.gameObject.SetActive(true);
		}
		else
		{
			m_ADD.color = m_NowColor;
		}
	}

	private IEnumerator AddTextCntUp(int _base)
	{
		yield return null;
	}
}
