/*
 * Defines easing curves and runs a float tween. Play starts Run on the CoroutineManager host,
 * which passes the eased value between from and to to the callback each frame, then sends the
 * exact end value and calls onEnd. A tween with an owner stops without further calls once that
 * owner is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 補間の種類
/// </summary>
public enum TweenType
{
	LinearIn,
	EaseInQuad,
	EaseOutQuad,
	EaseOutExpo,
	SinOut,
	SinInverted,
}

/// <summary>
/// ゲーム時間で値を補間して渡すトゥイーン
/// 持ち主のオブジェクトが消えると止まる
/// </summary>
public class TweenData
{
	private GameObject m_Owner;
	private bool m_HasOwner;
	private TweenType m_Type;
	private float m_Time;
	private float m_From;
	private float m_To;
	private Action<float> m_OnUpdate;
	private Coroutine m_Coroutine;

	/// <summary>
	/// 0から1へ
	/// </summary>
	public TweenData(GameObject owner, TweenType type, float time, Action<float> onUpdate)
		: this(owner, type, time, 0f, 1f, onUpdate)
	{
	}

	/// <summary>
	/// 持ち主なし (止めるまで、または終わるまで動く)
	/// </summary>
	public TweenData(TweenType type, float time, float from, float to, Action<float> onUpdate)
		: this(null, type, time, from, to, onUpdate)
	{
	}

	public TweenData(GameObject owner, TweenType type, float time, float from, float to, Action<float> onUpdate)
	{
		m_Owner = owner;
		// Stored separately because a destroyed owner compares equal to null. Without this flag, a
		// tween that never had an owner and one whose owner was destroyed would look the same.
		m_HasOwner = owner != null;
		m_Type = type;
		m_Time = time;
		m_From = from;
		m_To = to;
		m_OnUpdate = onUpdate;
	}

	public void Play(Action<TweenData> onEnd = null)
	{
		// Stopping first means that calling Play again restarts the tween instead of running two
		// loops at once.
		Stop();
		m_Coroutine = CoroutineManager.Start(Run(onEnd));
	}

	public void Stop()
	{
		if (m_Coroutine != null)
			SingletonMonoBehaviour<CoroutineManager>.Instance.StopCoroutine(m_Coroutine);
		m_Coroutine = null;
	}

	private IEnumerator Run(Action<TweenData> onEnd)
	{
		float t = 0f;
		while (t < m_Time)
		{
			if (m_HasOwner && m_Owner == null)
				yield break;
			// The first call comes before any time has passed, so it receives exactly m_From.
			m_OnUpdate(Mathf.LerpUnclamped(m_From, m_To, Ease(m_Type, t / m_Time)));
			yield return null;
			t += Time.deltaTime;
		}
		if (m_HasOwner && m_Owner == null)
			yield break;
		m_OnUpdate(m_To);
		m_Coroutine = null;
		if (onEnd != null)
			onEnd(this);
	}

	/// <summary>
	/// 0～1の進み具合を補間の種類で曲げる
	/// </summary>
	private static float Ease(TweenType type, float t)
	{
		switch (type)
		{
			case TweenType.EaseInQuad:
				return t * t;
			case TweenType.EaseOutQuad:
				return t * (2f - t);
			case TweenType.EaseOutExpo:
				// At t = 1 this gives 1 - 2^-10, about 0.999. The final call with m_To covers the
				// rest.
				return 1f - Mathf.Pow(2f, -10f * t);
			case TweenType.SinOut:
				return Mathf.Sin(t * Mathf.PI * 0.5f);
			case TweenType.SinInverted:
				// Rises to 1 at t = 0.5 and falls back to 0 at t = 1.
				return Mathf.Sin(t * Mathf.PI);
			default:
				return t;
		}
	}
}
