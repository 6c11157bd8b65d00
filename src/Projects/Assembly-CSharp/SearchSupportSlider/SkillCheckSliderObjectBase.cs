/*
 * Keeps a skill ID inside the range minSkillID to maxSkillID by storing it only as the NGUI
 * slider's 0–1 value and converting in both directions. Start clears the label and then calls the
 * abstract Init; subclasses supply the range, since the setters are protected. Increment and
 * Decrement are wired to the left and right buttons: they read the current ID, step it by one with
 * wrap-around, and write it back. Update redraws the label from the slider every frame.
 */
using UnityEngine;

public abstract class SkillCheckSliderObjectBase : MonoBehaviour
{
	#region Serialize Field
	/// <summary>
	/// inspector上で指定する. 
	/// </summary>
	[SerializeField]
	protected UILabel label_skillID = default(UILabel);

	/// <summary>
	/// inspector上で指定する. 
	/// </summary>
	[SerializeField]
	protected UISlider slider_skillID = default(UISlider);
	#endregion
	public int minSkillID { get; protected set; }
	public int maxSkillID { get; protected set; }

	protected void Start()
	{
		label_skillID.text = string.Empty;
		Init();
	}
	
	/// <summary>
	/// 初期化コール.
	/// </summary>
	protected abstract void Init();

	public void Reset()
	{
		SetSliderValue(minSkillID);
	}

	/// <summary>
	/// sliderValueからIDに変換する.
	/// スライダー値はフロート値で管理されているため0～1の数値となるので、最大値～最小値の数値に変換する
	/// </summary>
	/// <param name="sliderValue">スライダー値</param>
	/// <param name="min">最小値</param>
	/// <param name="max">最大値</param>
	/// <returns>ID</returns>
	protected static int ConvertToEnemySkillID(float sliderValue, int min, int max)
	{
		// Example with min 1 and max 10: a slider value of 0.5 gives floor(0.5*9+1) = floor(5.5) =
		// 5.
		return Mathf.FloorToInt((float)sliderValue*(max-min) + min);
	}
	
	/// <summary>
	/// スキルIDからsliderの値に変換する.
	/// </summary>
	/// <param name="skillID">ID</param>
	/// <param name="min">最小値</param>
	/// <param name="max">最大値</param>
	/// <returns>スライダー値</returns>
	protected static float ConvertToSliderValue(int skillID, int min, int max)
	{
		// This is the inverse of ConvertToEnemySkillID. With min 1 and max 10, ID 5 gives 4/9.
		return (float)(skillID-min)/(max-min);
	}
	
	/// <summary>
	/// 指定値にSliderの値を再設定する.
	/// </summary>
	/// <param name="id_skill">設定する値</param>
	public void SetSliderValue(int id_skill)
	{
		int id = id_skill;
		if(id_skill > maxSkillID)
		{
			// IDs above the maximum are folded back once by the range width. With min 1 and max
			// 10, ID 12 becomes 12-9 = 3.
			id = id_skill - (maxSkillID-minSkillID);
		}
		slider_skillID.value = ConvertToSliderValue(id, minSkillID, maxSkillID);
		slider_skillID.ForceUpdate();
	}

	public int GetSkillID()
	{
		int result = ConvertToEnemySkillID(slider_skillID.value, minSkillID, maxSkillID);

		return result;
	}
	
	public int GetNextSkillID()
	{
		int nextSkillID = GetSkillID() + 1;
		
		// Wraps to the start of the range, as Increment does.
		if(nextSkillID > maxSkillID){
			nextSkillID = minSkillID;
		}
		
		return nextSkillID;
	}

	protected void Update()
	{
		// The label always shows the ID derived from the current slider position, including values
		// dragged by hand.
		label_skillID.text = GetSkillID().ToString();
		label_skillID.UpdateNGUIText();

		slider_skillID.ForceUpdate();
	}
	
	/// <summary>
	/// ボタンから呼ばれるデリゲート.
	/// Sliderの値を切り替えるように呼ばれる.
	/// </summary>
	public void Increment()
	{
		int id = GetSkillID();

		// IDを切り替える.
		id++;
		
		// Stepping past maxSkillID wraps around to minSkillID.
		if(id > maxSkillID){
				id = minSkillID;
		}
		SetSliderValue(id);
	}

	/// <summary>
	/// ボタンから呼ばれるデリゲート.
	/// Sliderの値を切り替えるように呼ばれる.
	/// </summary>
	public void Decrement()
	{
		int skillID = GetSkillID();
	
		// IDを切り替える.
		skillID--;
		
		// Stepping below minSkillID wraps around to maxSkillID.
		if(skillID < minSkillID){
				skillID = maxSkillID;
		}

		SetSliderValue(skillID);
	}

	public void OnPressLeft(UIButton button)
	{
		Decrement();
	}
	public void OnPressRight(UIButton button)
	{
		Increment();
	}
}
