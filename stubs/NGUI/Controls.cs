// Stand-in for NGUI's controls (UIButtonColor, UIButton, UIToggle, UIInput, UIProgressBar, UISlider,
// UIScrollBar, UIEventTrigger, UIPlaySound, UIPlayTween, UISpriteAnimation, UILocalize): they keep their
// state, and run their handler lists when the matching event (OnClick, OnPress…, sent as a message or
// by the player's scripted input) reaches their object.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	protected State mState = State.Normal;

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	public virtual void SetState(State state, bool instant)
	{
		mState = state;
	}
}

/// <summary>A button is there to be clicked: it comes with its collider, as NGUI's buttons in a scene do.</summary>
[RequireComponent(typeof(BoxCollider))]
public class UIButton : UIButtonColor
{
	public static UIButton current;

	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
	public string disabledSprite = "";
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled) && mState != State.Disabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null)
			return;
		string name = state == State.Disabled ? disabledSprite : state == State.Pressed ? pressedSprite : state == State.Hover ? hoverSprite : normalSprite;
		if (!string.IsNullOrEmpty(name))
			sprite.spriteName = name;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled)
			return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value)
				return;
			mIsActive = value;
			if (value && group != 0)
				foreach (UIToggle other in FindObjectsOfType<UIToggle>())
					if (other != this && other.group == group)
						other.value = false;
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	void Awake()
	{
		// In this stub, startsActive is taken in Awake and no onChange handlers run; NGUI's
		// UIToggle applies startsActive in Start through its setter, which runs onChange.
		mIsActive = startsActive;
	}

	/// <summary>A click turns the toggle over; in a group it only turns it on.</summary>
	void OnClick()
	{
		if (enabled && (group == 0 || !mIsActive))
			value = !mIsActive;
	}
}

public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress,
	}

	public enum Validation
	{
		None,
		Integer,
		Float,
		Alphanumeric,
		Username,
		Name,
	}

	public static UIInput current;

	public UILabel label;
	public int characterLimit;
	public KeyboardType keyboardType = KeyboardType.Default;
	public Validation validation = Validation.None;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue = "";
	bool mSelected;

	public string value
	{
		get { return mValue; }
		set
		{
			string text = value ?? "";
			if (characterLimit > 0 && text.Length > characterLimit)
				text = text.Substring(0, characterLimit);
			if (text == mValue)
				return;
			mValue = text;
			if (label != null)
				label.text = text;
			UIInput previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	public bool isSelected
	{
		get { return mSelected; }
		// In this stub, only the flag changes; in NGUI, setting isSelected selects the input
		// through UICamera, which starts editing and can open the touch keyboard.
		set { mSelected = value; }
	}

	public void RemoveFocus()
	{
		mSelected = false;
	}

	public void Submit()
	{
		UIInput previous = current;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = previous;
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue)
				return;
			mValue = v;
			ForceUpdate();
		}
	}

	/// <summary>Runs the change handlers for the current value.</summary>
	public void ForceUpdate()
	{
		// This ForceUpdate draws nothing and runs onChange itself, so each value change fires the
		// handlers through it; NGUI's UIProgressBar.ForceUpdate only redraws the bar, and its
		// value setter runs onChange.
		UIProgressBar previous = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = previous;
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
	[SerializeField] float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();
	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();

	void Run(List<EventDelegate> list)
	{
		if (current != null)
			return;
		current = this;
		EventDelegate.Execute(list);
		current = null;
	}

	void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
	void OnClick() { Run(onClick); }
	void OnDoubleClick() { Run(onDoubleClick); }
	void OnHover(bool isOver) { Run(isOver ? onHoverOver : onHoverOut); }
	void OnSelect(bool selected) { Run(selected ? onSelect : onDeselect); }
	void OnDragOver() { Run(onDragOver); }
	void OnDragOut() { Run(onDragOut); }
}

/// <summary>Nothing is heard: Play records that the sound was asked for.</summary>
public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;

	public void Play()
	{
		if (audioClip != null)
			Debug.Log("UIPlaySound: " + audioClip.name);
	}
}

/// <summary>
/// This stub is empty; NGUI's UIPlayTween starts its target's tweens when its trigger event
/// arrives, so nothing plays here.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
}

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	/// <summary>
	/// In this stub, mIndex never advances; NGUI's UISpriteAnimation steps it in Update at
	/// framesPerSecond through the sprites named with namePrefix, so here no frame ever changes.
	/// </summary>
	int mIndex;

	public int frameIndex
	{
		get { return mIndex; }
	}

	public void Reset()
	{
		mIndex = 0;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;
}
