/*
 * Shows an integer with one sprite per digit, either directly or counting up. SetNumber with
 * seamless true arms Update, which raises val_now toward the target and redraws through
 * non-seamless SetNumber each frame.
 */
using UnityEngine;

public class CutinNumberObject : MonoBehaviour
{
	public SpriteRenderer[] curHpSprites;
	public Transform curHpTrans;
	public Sprite[] numSprites;
	public float spacing;

	private int number = 0;

	// 数字加算用
	private bool  isCountUp = false;
	private float val_now = 0;
	private int   val_to = 0;
	[System.NonSerialized]
	public float countUpSpeed = 0;
	public bool m_IsAttackNum;

	//=========================================================================
	//	初期化処理
	//=========================================================================
	void Start()
	{
		SetNumber(0);
	}

	void Update()
	{
		if( isCountUp)
		{
			if( val_now < val_to)
			{
				// Each frame adds countUpSpeed times fixedDeltaTime: a target of 500 gives a speed
				// of 1000, so at 0.02 that is +20 per frame, or 25 frames from 0.
				val_now += countUpSpeed * Time.fixedDeltaTime;
				SetNumber(Mathf.FloorToInt( val_now), false);
			}
			else
			{
				val_now = val_to;
				isCountUp = false;
				SetNumber(val_to, false);
			}
		}
	}

	public int GetNumber( )
	{
		return number;
	}

	//=========================================================================
	//	数字設定処理
	//=========================================================================
	public void SetNumber(int number, bool seamless = false )
	{
		this.number = number;
		if( seamless)
		{
			// number already holds the target here, but each Update redraw overwrites it with the
			// current floored count.
			isCountUp = true;
			val_to = number;
			countUpSpeed = val_to * 2.0f;
		}
		else
		{
			int digit = this.number.ToString().Length;
			int countArray = this.curHpSprites.Length;

			float offsetX = 13 * (digit - 1) * -1;
			int index = digit - 1;
	
			for (int i = countArray - 1; i >= 0; i--) {
				int onePlaceNumber;
				// The last sprite holds the ones place. With 5 sprites and 123, indices 4, 3 and 2
				// show 3, 2 and 1, and indices 0 and 1 are hidden.
				if (countArray - i <= digit) {
					onePlaceNumber = number / ((int)Mathf.Pow (10, countArray - i - 1)) % 10;

					this.curHpSprites [i].enabled =  true;

					this.curHpSprites [i].sprite = this.numSprites [onePlaceNumber];
					if (m_IsAttackNum)
					{
						curHpSprites[i].transform.localPosition = new Vector3( offsetX + 26 * index, 0.0f, 0.0f);
						index--;
					}
				} else {
					this.curHpSprites [i].enabled = false;
				}
			}
		}
	}

	public void SetValNow( int val)
	{
		val_now = val;
	}
}
