/*
 * Shows a UISlider's position as a value from 1 to 10 with one decimal. Every frame, Update maps
 * the 0–1 slider position to that range, truncates it to tenths and stores it for GetSliderValue.
 * SetSliderValue does the reverse mapping.
 */
using UnityEngine;
public class UILabelSlider : MonoBehaviour
{
    [SerializeField] private UILabel label_title;
    [SerializeField] private UILabel label_value;
    [SerializeField] private UISlider slider;

    private float value;


    public string text_title = "ほげ";

	/// <summary>
	/// Range that the 0–1 slider position is mapped onto.
	/// </summary>
	private float sliderMin = 1;
	private float sliderMax = 10;
		
    //現在の値を取得する
    public float GetSliderValue(){
      // Returns the value computed in the last Update, so a call right after SetSliderValue still
      // returns the old value.
      return value;
    }
    
    //値をセットする
    public void SetSliderValue( float value ){
		// For example, 5.5 gives (5.5 − 1) / 9 = 0.5.
		slider.value = (value - sliderMin) / (sliderMax-sliderMin);
    }

    // Use this for initialization
    void Start()
    {
        //タイトルの設定
        label_title.text = text_title;

        //初期値の設定
        value = sliderMin;
        // Shows sliderMin until the first Update overwrites it from the slider.
        label_value.text = value.ToString();
    }

    // Update is called once per frame
    void Update()
    {

        //自作スライダーが現在何を指しているかを調べる
		value = slider.value;
		// For example, a slider position of 0.5 gives 1 + 9 × 0.5 = 5.5.
		value = sliderMin + (sliderMax - sliderMin) * value;

        // Truncates rather than rounds to tenths; for example, 5.56 becomes 5.5.
        value = Mathf.Floor(value * 10.0f) / 10.0f;
        

        //表示する値にセット
        label_value.text = string.Format("{0:f1}", value );

    }
}
