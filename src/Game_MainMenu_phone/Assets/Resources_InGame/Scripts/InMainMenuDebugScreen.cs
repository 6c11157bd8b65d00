/*
 * Carries debug slider values from one instance of this screen to the next through a static array.
 * Start loads them into the instance array and each UILabelSlider, Update reads the sliders back
 * every frame, and OnDestroy saves a copy.
 */
using UnityEngine;

public class InMainMenuDebugScreen : MonoBehaviour
{
	private static readonly float[] DefaultSliderValue = new[] { 1.0f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, };
	private float[] _sliderValues = DefaultSliderValue;
	private static float[] __sliderValues;
	/// <summary>
	/// The getter falls back to the six defaults, 1.0 to 1.5, whenever the backing field is null.
	/// </summary>
	public static float[] sliderValues { get { return __sliderValues ?? (__sliderValues = DefaultSliderValue); } set { __sliderValues = value; } }

	[SerializeField]
	private UILabelSlider[] uiLabelSlider;
	
	//========================================
	// MonoBehaviour
	//========================================
	
	// Use this for initialization
	void Start()
	{
		if ( sliderValues != null )
		{
			for ( int i = 0; i < sliderValues.Length; ++i )
			{
				_sliderValues[i] = sliderValues[i];
			}
		}
		// Indexing by slider means uiLabelSlider must be no longer than _sliderValues, which has
		// six entries by default.
		for ( int i = 0; i < uiLabelSlider.Length; ++i )
		{
			uiLabelSlider[i].SetSliderValue( _sliderValues[i] );
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		for ( int i = 0; i < uiLabelSlider.Length; ++i )
		{
			_sliderValues[i] = uiLabelSlider[i].GetSliderValue();
		}
	}
	
	//========================================
	
	void OnDestroy()
	{
		sliderValues = new float[_sliderValues.Length];
		for ( int i = 0; i < sliderValues.Length; ++i )
		{
			sliderValues[i] = _sliderValues[i];
		}
	}
}
