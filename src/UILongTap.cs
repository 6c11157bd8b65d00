/*
 * Adds a timer to the tap base. A press sets a deadline, Update fires onLongTap once when the
 * deadline passes, and a release cancels it and fires onRelease.
 */
using UnityEngine;

/// <summary>
/// 長押し（押してからm_longTapDuration秒）と離したことを知らせる
/// </summary>
public class UILongTap : UITap
{
	public delegate void OnLongTap();
	public OnLongTap onLongTap;
	public OnLongTap onRelease;

	[Range(0.01f, 3f)]
	[SerializeField]
	public float m_longTapDuration = 0.5f;

	private bool m_Pressed;
	private float m_TargetTime;

	protected override void Update()
	{
		base.Update();
		// m_Pressed is cleared before the callback, so a press held down fires the long tap only
		// once.
		if (m_Pressed && Time.time >= m_TargetTime)
		{
			m_Pressed = false;
			if (onLongTap != null)
				onLongTap();
		}
	}

	public override void GetOnPress()
	{
		base.GetOnPress();
		m_Pressed = true;
		m_TargetTime = Time.time + m_longTapDuration;
	}

	public override void GetOnRelease()
	{
		base.GetOnRelease();
		m_Pressed = false;
		if (onRelease != null)
			onRelease();
	}
}
