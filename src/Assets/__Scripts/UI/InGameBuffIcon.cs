/*
 * Shows a buff icon with a digit sprite for its count; Start tints the digit and hides both until
 * SetAlpha raises them.
 */
using UnityEngine;

/// <summary>
/// バフのアイコン
/// </summary>
public class InGameBuffIcon : MonoBehaviour
{	
	[SerializeField]
	SpriteRenderer renderer_icon;
	
    [SerializeField]
    SpriteRenderer renderer_count;
	
	[System.NonSerialized]
	public int number = -1;
	
	[SerializeField]
	Sprite[] res_number = new Sprite[10];

	void Start ()
	{
		renderer_count.color = new Color(1.0F, 0.9F, 0.9F);
		SetAlpha(0.0F);
	}
	
	public void SetNumber(int num)
	{
		// num indexes res_number directly, so with ten sprites it ranges 0 to 9.
		renderer_count.sprite = res_number[num];
		number = num;
	}
	
	public void SetAlpha(float a)
	{
		renderer_icon.SetAlpha(a);
		renderer_count.SetAlpha(a);
	}
}
