// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenScale): they run
// over game time from `from` to `to` on their object, after their delay, for their duration, in their
// style (Once, Loop, PingPong), forward or in reverse, and fire onFinished when a run ends.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mStartTime;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public AnimationOrTween.Direction direction
	{
		get { return mDirection < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	float Now
	{
		get { return ignoreTimeScale ? Time.unscaledTime : Time.time; }
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		// In this stub, the frame that starts a run adds its own delta to mFactor; NGUI's
		// UITweener counts that frame's delta as 0, so there a run moves from the next frame.
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Now + delay;
		}
		if (Now < mStartTime)
			return;
		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f)
				mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - 1f);
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = -mDirection;
			}
		}
		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			current = this;
			EventDelegate.Execute(onFinished);
			// In this stub, current is set to null afterwards; NGUI's UITweener puts back the
			// tweener that was current before, which matters when one tween finishes inside
			// another's onFinished.
			current = null;
		}
		else
			Sample(mFactor, false);
	}

	void OnDisable()
	{
		mStarted = false;
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn)
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseOut)
			val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if (method == Method.EaseInOut)
			val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(animationCurve != null && animationCurve.length > 0 ? animationCurve.Evaluate(val) : val, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void SetOnFinished(EventDelegate del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	/// <summary>Adds (or reuses) the tween on the object and starts it from the beginning.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		// In this stub, a reused tween keeps its delay, curve and onFinished handlers; NGUI's
		// Begin sets delay to 0, restores the default curve and clears onFinished.
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
				return rect.alpha;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			return sr != null ? sr.color.a : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
			{
				rect.alpha = value;
				return;
			}
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null)
				sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, value);
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f)
			comp.value = alpha;
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null)
				return w.color;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			return sr != null ? sr.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null)
				w.color = value;
			else if (GetComponent<SpriteRenderer>() != null)
				GetComponent<SpriteRenderer>().color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set
		{
			if (worldSpace)
				transform.position = value;
			else
				transform.localPosition = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		if (duration <= 0f)
			comp.value = pos;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}
}

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
