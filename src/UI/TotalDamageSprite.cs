/*
 * Shows a damage number as a row of digit sprites cloned from baseSprites and centred on this
 * object. Play clamps non-positive damage to 0, and Init creates exactly one renderer per digit.
 * SetNumber picks the sprites and positions. PlayAnimation keeps the number visible for
 * deleteTime, fades the digits and m_TotalDamageSprite over another deleteTime, then destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TotalDamageSprite : MonoBehaviour
{
	/// <summary>
	/// The element index equals the digit value, so all ten entries are needed.
	/// </summary>
	public Sprite[] damageSprites_Normal = new Sprite[10];	// 0～9の通常時ダメージ値
	/// <summary>
	/// The distance between neighbouring digit centres in local units.
	/// </summary>
	public float spacing_Normal = 40.0f;				// 間隔

	public SpriteRenderer baseSprites;
	public SpriteRenderer m_TotalDamageSprite;

	private SpriteRenderer[] renderer_Number;
	private const float deleteTime = 1.0f;

	private void Init(int digit)
	{
		if(digit <= 0) Debug.LogError("不正な桁数です");

		// Clones start at scale zero and stay invisible until SetNumber places them.
		renderer_Number = new SpriteRenderer[digit];
		for (int i = 0; i < digit; i++)
		{
			renderer_Number[i] = Instantiate(baseSprites) as SpriteRenderer;
			renderer_Number[i].transform.parent = transform;
			renderer_Number[i].sprite = damageSprites_Normal[0];
			renderer_Number[i].color = Color.white;
			renderer_Number[i].sortingOrder = 0;

			renderer_Number[i].gameObject.transform.localScale = Vector3.zero;
		}
	}

	private void SetNumber(int number, int sortingOrder)
	{
		Sprite[] spriteList = damageSprites_Normal;
		float spacing = spacing_Normal;

		if (number > 0)
		{
			// For 345, digit is 3 and offsetX is 2 × 40 = 80, so the digits sit at x = -40, 0 and
			// 40, centred on the object.
			int digit = number.ToString().Length;
			float offsetX = ((float)digit - 1) * spacing;

			// Play sizes the array to the digit count, so this padding loop does nothing on that
			// path.
			for (int i = digit; i < renderer_Number.Length; i++)
			{
				int n = 0;	// 0で埋める
				renderer_Number[i].gameObject.transform.localScale = Vector3.zero;
				renderer_Number[i].sprite = spriteList[n];
			}

			for (int i = 0; i < digit; i++)
			{
				// For 345 the digits are 345 / 100 % 10 = 3, 345 / 10 % 10 = 4 and 345 % 10 = 5.
				int n = (number / (int)Mathf.Pow(10f, (float)digit - i - 1)) % 10;
				renderer_Number[i].gameObject.transform.localScale = Vector3.one;
				renderer_Number[i].transform.localPosition = new Vector3((float)i * spacing - offsetX * 0.5f, 0.0f, 0.0f);
				renderer_Number[i].sprite = spriteList[n];
				renderer_Number[i].color = Color.white;
				renderer_Number[i].sortingOrder = sortingOrder;
			}
		}
		else
		{
			// Play only reaches this branch with 0, which gives one digit with sprite 0 at x = 0.
			int digit = number.ToString().Length;
			float offsetX = ((float)digit - 1) * spacing;

			for (int i = digit; i < renderer_Number.Length; i++)
			{
				int n = 0;	// 0で埋める
				renderer_Number[i].gameObject.transform.localScale = Vector3.zero;
				renderer_Number[i].sprite = spriteList[n];
			}

			for (int i = 0; i < digit; i++)
			{
				renderer_Number[i].gameObject.transform.localScale = Vector3.one;
				renderer_Number[i].transform.localPosition = new Vector3((float)i * spacing - offsetX * 0.5f, 0.0f, 0.0f);
				renderer_Number[i].sprite = spriteList[0];
				renderer_Number[i].color = Color.white;
				renderer_Number[i].sortingOrder = sortingOrder;
			}
		}
	}

	/// <summary>
	/// 再生
	/// </summary>
	public void Play(Vector3 pos, int damage, int sortingOrder)
	{
		gameObject.transform.position = pos;

		if (damage > 0)
		{
			Init(damage.ToString().Length);
			SetNumber(damage, sortingOrder);
		}
		else
		{
			// Negative damage is shown as 0.
			damage = 0;
			Init(damage.ToString().Length);
			SetNumber(damage, sortingOrder);
		}

		StartCoroutine(PlayAnimation(renderer_Number));
	}


	/// <summary>
	/// スプライトフェード
	/// </summary>
	IEnumerator PlayAnimation(SpriteRenderer[] clones)
	{
		// The number stays fully opaque for deleteTime before the fade starts.
		yield return new WaitForSeconds(deleteTime);

		TweenData data = new TweenData(
						gameObject, 
						TweenType.LinearIn, 
						deleteTime, 
						delegate(float val) 
		{
			// The Unity null check stops alpha updates once the object is destroyed.
			if(gameObject != null && clones != null && clones.Length > 0)
			{
				foreach(var sprite in clones)
				{
					Color c = sprite.color;
					c.a = 1.0f - val;
					sprite.color = c;
				}

				Color colors = m_TotalDamageSprite.color;
				colors.a = 1.0f - val;
				m_TotalDamageSprite.color = colors;
			}
		});
		data.Play((t_data) =>  
		{
			// Destroying the object also removes the digit clones, which Init parented to it.
			Destroy(gameObject);
		});

		yield return 0;
	}
}
