/*
 * Base for enemy HP gauges that drive the shader float "_HpRange" through a MaterialPropertyBlock.
 * Init creates that block, so it must run before SetHpMaterialParam; it runs in Awake in
 * multiplayer and otherwise in Start. SetHpRange only sets a target, and Update eases the shown
 * value toward it until they differ by 0.0001 or less.
 */
using UnityEngine;

public class EnemyHpBarObjectBase : MonoBehaviour
{
	protected MaterialPropertyBlock MPB;
	protected float DesiredHpRange;
	protected float CurrentHpRange;

	public float DefaultHpRange = 1.0f;
	public float GageSpeedRate = 4.0f;

	protected virtual void Init()
	{
		MPB = new MaterialPropertyBlock();
		CurrentHpRange = DefaultHpRange;
		DesiredHpRange = CurrentHpRange;
		SetHpMaterialParam(DefaultHpRange);
	}

	void Awake()
	{
		if (InGameNetWorkManager.IsMulti()) {
			Init ();
		}
	}
		
	void Start()
	{
		if (InGameNetWorkManager.IsMulti ()) {
			//こっち側では行わない
		} else {
			Init ();
		}
	}

	void Update()
	{
		if(Mathf.Abs(DesiredHpRange - CurrentHpRange) > 0.0001f)
		{
			CurrentHpRange = Mathf.Lerp(CurrentHpRange, DesiredHpRange, Time.deltaTime * GageSpeedRate);
			SetHpMaterialParam(CurrentHpRange);
		}
	}

	public void SetHpRange(float range)
	{
		DesiredHpRange = range;
	}

	public void SetHpMaterialParam(float range)
	{
		MPB.Clear();
		MPB.AddFloat("_HpRange", range);
		this.gameObject.renderer.SetPropertyBlock(MPB);
	}

	public void SetHide(bool state)
	{
		if(state) {
			// Hiding pushes the gauge to z = -10000 instead of disabling it, and showing puts it
			// back at z = 0.
			this.gameObject.transform.SetPosZ(-10000.0f);
		}
		else {
			this.gameObject.transform.SetPosZ(0.0f);
		}
	}
}
