/*
 * Opens and closes one popup window, either by scaling it along animation curves or by showing it
 * at once at a set height. MainMenu's nowPopupMan holds the manager whose popup is showing:
 * opening hides the previous one and registers this one, and closing clears it. The shared
 * PopupCloseFrame is hidden while the open animation runs, then shown and repositioned around the
 * window.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
	public GameObject popup_window;

	public AnimationCurve curve_openPopUp;

	public AnimationCurve curve_closePopUp;

	[Range(0f, 300f)]
	[SerializeField]
	public float y_upper = 266f;

	[Range(0f, -300f)]
	[SerializeField]
	public float y_lower = -191f;

	public static bool isOpenPopup
	{
		get
		{
			if (SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan != null)
			{
				return true;
			}
			return false;
		}
	}

	public static void InitPopupWindow(GameObject target)
	{
		target.transform.position = Vector3.zero;
		target.SetActive(false);
	}

	/// <summary>
	/// Called from Start, so the window begins hidden at the world origin.
	/// </summary>
	private void Init()
	{
		if (popup_window != null)
		{
			popup_window.transform.position = Vector3.zero;
			popup_window.SetActive(false);
		}
	}

	private void Start()
	{
		Init();
	}

	private void Update()
	{
	}

	private IEnumerator _OpenPopUp()
	{
		if (SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan != null)
		{
			SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan.HidePopup();
		}
		popup_window.transform.localPosition = Vector3.zero;
		popup_window.SetActive(true);
		// Set after the previous popup's HidePopup, which clears nowPopupMan, so this manager
		// stays registered.
		SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = this;
		PopupCloseFrame.Instance.gameObject.SetActive(false);
		yield return StartCoroutine(PopupAct(curve_openPopUp));
		PopupCloseFrame.Instance.gameObject.SetActive(true);
		PopupCloseFrame.Reposition(popup_window.transform);
	}

	public void OpenPopUp()
	{
		// Stops a running close animation, which would otherwise deactivate the window after it
		// reopens.
		StopAllCoroutines();
		StartCoroutine(_OpenPopUp());
	}

	public void ClosePopUp()
	{
		StopAllCoroutines();
		if ((bool)PopupCloseFrame.Instance)
		{
			PopupCloseFrame.Instance.gameObject.SetActive(false);
		}
		// A curve with no keys cannot be played, because PopupAct reads its last key, so the
		// window is hidden at once instead.
		if (curve_closePopUp.length > 0)
		{
			StartCoroutine(ClosePopUp_());
		}
		else
		{
			HidePopup();
		}
		// Cleared at once, so isOpenPopup is already false while the close animation runs.
		SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = null;
	}

	private IEnumerator ClosePopUp_()
	{
		yield return StartCoroutine(PopupAct(curve_closePopUp));
		popup_window.transform.localScale = Vector3.one;
		popup_window.SetActive(false);
	}

	private IEnumerator PopupAct(AnimationCurve curve = null)
	{
		float t = 0f;
		// The duration is the last key's time; for example, keys at 0 and 0.25 take about 15
		// frames at 60 fps.
		float time = curve[curve.length - 1].time;
		popup_window.transform.localPosition = Vector3.zero;
		while (t < time)
		{
			t += Time.deltaTime;
			popup_window.transform.localScale = Vector3.one * curve.Evaluate(t);
			yield return null;
		}
		// The last step can overshoot time, so the curve's end value is applied exactly here.
		popup_window.transform.localScale = Vector3.one * curve.Evaluate(time);
	}

	public void HidePopup()
	{
		if ((bool)PopupCloseFrame.Instance)
		{
			PopupCloseFrame.Instance.gameObject.SetActive(false);
		}
		if ((bool)SingletonMonoBehaviour<MainMenu>.Instance)
		{
			SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = null;
		}
		popup_window.SetActive(false);
	}

	private void AppearPopup(Vector3 pos)
	{
		if (SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan != null)
		{
			SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan.HidePopup();
			SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = null;
		}
		SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan = this;
		popup_window.transform.localPosition = pos;
		popup_window.SetActive(true);
		// Scale is forced to one because an interrupted animation can leave it at any curve value.
		popup_window.transform.localScale = Vector3.one;
		if ((bool)PopupCloseFrame.Instance)
		{
			PopupCloseFrame.Instance.gameObject.SetActive(true);
		}
		PopupCloseFrame.Reposition(popup_window.transform);
	}

	public void AppearPopup_Upper()
	{
		AppearPopup(new Vector3(0f, y_upper, 0f));
	}

	public void AppearPopup_Lower()
	{
		AppearPopup(new Vector3(0f, y_lower, 0f));
	}
}
