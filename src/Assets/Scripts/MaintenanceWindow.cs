/*
 * Shows a maintenance notice with its description and time span. When the action button is
 * pressed, it fades the screen out and then loads the Title scene.
 */
using UnityEngine;
using System.Collections;

public class MaintenanceWindow : MonoBehaviour {

	[SerializeField]
	private UILabel m_Description;
	public UILabel m_Time;
	public UIButton m_ActButton;

	private bool	m_Lock = false;

	public void show(string start_time, string end_time)
	{
		m_Time.text = string.Format(Localization.Get("Title_MainteWindow_TimeFormat"), start_time, end_time);
	}

	public void show(string desc)
	{
	
		m_Description.text = desc;
		// The button's layer depends on whether an in-game manager exists: "Effect" while one
		// does, "UGUI" otherwise.
		if (InGameManager.Instance != null) {
			LHDebug.LogWarning("### showWindow InGameManager ");

			m_ActButton.gameObject.layer = LayerMask.NameToLayer ("Effect");

		}else{
			LHDebug.LogWarning("### showWindow InGameManager NULL");

			m_ActButton.gameObject.layer = LayerMask.NameToLayer ("UGUI");
		}
	}

	private IEnumerator WaitGotoTitle()
	{

		bool fade_end = false;
		TransitionManager.Instance.FadeOut(0.3f, delegate(){
			fade_end = true;
		});
		// Polls each frame until the fade callback sets the flag, so the scene load never starts
		// before the fade-out finishes.
		while (!fade_end) {
			yield return null;
		}

		Application.LoadLevel("Title");
	}

	public void pushActBtn()
	{
		// m_Lock is never reset, so only the first press starts the coroutine and later presses do
		// nothing.
		if (m_Lock == false) {
			StartCoroutine(WaitGotoTitle());
			m_Lock = true;
		}

	}

}
