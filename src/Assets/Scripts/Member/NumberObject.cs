/*
 * Shows an integer as a row of sprite digits. This object is the ones digit. SetDigit clones it
 * for each higher digit, parents each clone to the previous one, offset by -Offset (sprite width
 * plus OffsetRevision), and centres the row on BasePoint. SetNumber clamps the value to MaxNum,
 * zero-pads it and gives each digit object its own value. With IsShowZero off, it hides the
 * leading zeros and re-centres the row. Clones skip this setup in Start because IsClone is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberObject : MonoBehaviour
{
	public int				Digit = 1;
	public int				Number = 0;
	protected int			MaxNum = 9;

	public bool				IsShowZero = true;

	public MaterialPropertyBlock MPB;
	public Texture2D		NumberTexture;

	protected List<NumberObject>	Objects  = new List<NumberObject>();

	protected Vector3		Offset; // X軸方向のズレ
	protected bool			IsClone;
	protected Vector3		BasePoint;

	public float			OffsetRevision;	// Offsetを微調整する

	private void Awake()
	{
		Init();
	}

	protected virtual void Init()
	{
		if(MPB == null)
		{
			MPB = new MaterialPropertyBlock();
		}

		Sprite sp = GetComponent<SpriteRenderer>().sprite;
		Offset.x = sp.bounds.size.x + OffsetRevision;
	}

	private void Start()
	{
		BasePoint = gameObject.transform.position;
		if(IsClone == false)
		{
			SetDigit(Digit);
			SetNumber(Number);
		}
	}

	public void SetNumber(int num, bool is_child = false)
	{
		if(is_child == false)
		{
			// MaxNum comes from SetDigit. With 3 digits it is 999, so 1234 shows as 999.
			if(num > MaxNum)
			{
				num = MaxNum;
			}
			if(Digit == 1)
			{
				SetNumber(num, true);
			}
			else
			{
				string text = num.ToString();
				for(int i = text.Length; i < Digit; i++)
				{
					text = "0" + text;
				}
				int[] number = new int[Digit];
				int k = Digit-1;
				for(int i = 0; i < Digit; i++)
				{
					// For example, Digit 3 and 42 give the text "042", so number[0] is 2,
					// number[1] is 4 and number[2] is 0.
					number[i] = text[k-i] - '0';
					Objects[i].SetNumber(number[i], true);
				}
				if(IsShowZero == false)
				{
					int miss_count = 0;
					for(int i = 1; i < Digit; i++)
					{
						// With 42 and Digit 4, Objects 2 and 3 are hidden, so miss_count is 2. The
						// row then moves to BasePoint.x plus 0.5 times Offset.x. Objects[0] is
						// never hidden, so 0 still shows.
						if(i >= num.ToString().Length)
						{
							Objects[i].gameObject.SetActive(false);
							miss_count++;
						}
						else
						{
							Objects[i].gameObject.SetActive(true);
						}
					}
					if(miss_count > 0)
					{
						float offset_x = BasePoint.x + ((Offset.x * 0.5f) * ((Digit - miss_count) - 1));
						gameObject.transform.SetPosX(offset_x);
					}
				}
			}
		}
		else
		{
			Vector4 _Uv;
			_Uv.x = 0.1f;
			_Uv.y = 1f;
			// The digit only changes the z component: 7 gives 0.7.
			_Uv.z = _Uv.x*num;
			_Uv.w = 0;

			MPB.Clear();
			MPB.AddTexture("_MainTex",NumberTexture);
			MPB.AddVector("_UV",_Uv);
			gameObject.renderer.SetPropertyBlock(MPB);
		}
		Number = num;
	}

	public void SetDigit(int num)
	{
		// The loop starts at 1 because Objects[0] is this object itself, which must not be
		// destroyed.
		for(int i = 1; i < Objects.Count; i++)
		{
			Destroy(Objects[i].gameObject);
		}
		Objects.Clear();

		// Moves this digit right by half the row width. For example, 3 digits move it one Offset.x
		// right, so the row is centred on BasePoint.
		float offset_x = (Offset.x * (num - 1) * 0.5f) + BasePoint.x;
		gameObject.transform.SetPosX(offset_x);

		Objects.Add(this);
		for(int i = 1; i < num; i++)
		{
			GameObject go = Instantiate(this.gameObject) as GameObject;
			
			NumberObject obj = go.GetComponent<NumberObject>();
			obj.Digit = 1;
			// This is set before the clone's Start runs, so the clone does not build digits of its
			// own.
			obj.SetClone(true);
			if(obj != null)
			{
				Objects.Add(obj);
			}
		}
		
		for(int i = 1; i < num; i++)
		{
			Objects[i].transform.parent = Objects[i - 1].transform;
			Objects[i].transform.localPosition = -Offset;
		}

		// For example, 3 digits give 10^3 - 1 = 999.
		MaxNum = Mathf.FloorToInt(Mathf.Pow(10, num)) - 1;
		Digit = num;
	}

	public void SetClone(bool f)
	{
		IsClone = f;
	}

	public void SetColor(Color c)
	{
		foreach(NumberObject num in Objects)
		{
			num.GetComponent<SpriteRenderer>().color = c;
		}
	}
}
