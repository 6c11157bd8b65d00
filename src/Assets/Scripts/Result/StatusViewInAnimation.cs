using UnityEngine;

public class StatusViewInAnimation : MonoBehaviour
{
	public GameResultFrame m_GameResultFrame; //!< リザルト画面 m 結果 フレーム

	// Use this for initialization
	void Start ()
	{
	
	}

	/// <summary>
	/// Forwards to the result frame, so m_GameResultFrame must be assigned.
	/// </summary>
	public void SetStatusViewInAnimation()
	{
		m_GameResultFrame.SetStatusViewInAnimation();	
	}

}
