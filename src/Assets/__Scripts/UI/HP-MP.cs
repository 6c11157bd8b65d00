/*
 * Drives an in-game HP gauge shader from DeckData.Instance.HpRate, sending a current value and a
 * trailing back value through a MaterialPropertyBlock. Each frame Update reads the rate, and when
 * it falls below the back value and no animation is running, a coroutine eases the back value down
 * to it along a curve from InGameSettingsManager. Any change is pushed to the renderer. Init
 * creates the block and runs in Awake for multiplayer and in Start otherwise.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///ゲーム内HPゲージ
/// </summary>
public class HpBarObject : MonoBehaviour
{
	public const float DEFAULT_HP_RANGE = 1.0f;

	protected bool isFollowBackBar;
	protected MaterialPropertyBlock MPB;

	protected float currentHpRange;	//現在のHPを表示
	protected float backHpRange;	//Currentに接近
	protected float lastHpRange;
	protected float lastBackHpRange;
	
	protected string m_UserID = string.Empty;
	
	public AnimationCurve curve_backBarDecrease
	{
		get { return InGameSettingsManager.GetInstance().curve_backBarDecrease; }
	}
	
	public float scale_time_backBarDecreas
	{
		get { return InGameSettingsManager.GetInstance().scale_time_backBarDecreas; }
	}

	protected virtual void Init()
	{
		MPB = new MaterialPropertyBlock();
		currentHpRange = DEFAULT_HP_RANGE;
		backHpRange = currentHpRange;
		lastHpRange = currentHpRange;
		SetHpMaterialParam(currentHpRange);	//デフォルト値をセット
	}

	void Awake()
	{
		if (InGameNetWorkManager.IsMulti())
        {
			Init();
		}
	}
	
	void Start()
	{
		if (InGameNetWorkManager.IsMulti())
		{
			// Awake()で処理
		}
		else
		{
			Init();
		}
	}
	
	protected void Update()
	{
		if (InGameNetWorkManager.IsMulti())
		{	// マルチの場合
			currentHpRange = DeckData.Instance.HpRate;
		}
		else
		{	// ソロの場合
			currentHpRange = DeckData.Instance.HpRate;
		}
		
		// Only one follow animation runs at a time; a further drop during it starts a new one
		// afterwards, because backHpRange then still sits above the new value. A rise in HP never
		// moves the back bar up.
		if(!isFollowBackBar && backHpRange > currentHpRange)
		{//現在HPに向かってBack-HPバーを動かす
			StartCoroutine(StartFollowBackHPBar(backHpRange, currentHpRange));
		}
		
		// Comparing with lastHpRange skips resending the block on frames where HP is unchanged.
		if(lastHpRange != currentHpRange)
		{
			lastHpRange = currentHpRange;
			UpdateHpMaterialParam();
		}
	}
	
	IEnumerator StartFollowBackHPBar(float range_from, float range_to)
	{
		AnimationCurve curve =curve_backBarDecrease;
		float scale_time = scale_time_backBarDecreas;
		
		isFollowBackBar = true;
		
		// The curve's first and last key times bound the animation; with keys at 0 and 1 and a
		// scale of 2, it takes about 0.5 seconds.
		float t_start = curve[0].time;
		float t_final = curve[curve.length - 1].time;
		float t = t_start;
		while(t < t_final)
        {
			float rate = curve.Evaluate(t);
			backHpRange = Mathf.Lerp(range_from, range_to, rate);
			UpdateHpMaterialParam();
			yield return null;
			t += Time.deltaTime * scale_time;
		}
		
		// The loop can exit before the curve reaches its end value, so the target is set exactly
		// here.
		backHpRange = range_to;
		UpdateHpMaterialParam();
		
		isFollowBackBar = false;
	}
    
    /// <summary>
    /// HP更新
    /// </summary>
    public void SetHpMaterialParam(float range)
    {
		currentHpRange = range;
    }
	
	protected void UpdateHpMaterialParam()
	{
		MPB.Clear();

		MPB.AddFloat("_HpRange", currentHpRange);
		MPB.AddFloat("_BackHpRange", backHpRange);
		
		gameObject.renderer.SetPropertyBlock(MPB);
	}
    
    /// <summary>隠す</summary>
    public void SetHide(bool state)
    {
		// Hiding moves the gauge far along Z rather than deactivating it, so Update keeps tracking
		// HP while hidden.
		if(state)	gameObject.transform.SetPosZ(-10000.0f);
		else		gameObject.transform.SetPosZ(0.0f);
	}

	public void InitMulti( string userId )
	{
		m_UserID = userId;
	}
}
