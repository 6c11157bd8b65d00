/*
 * Shows the continue button only while online, with the local player's battle state Dead and the
 * card manager in its multi-dead touch mode, and hides it otherwise. Awake hides it at start, and
 * if the manager is missing, offline or lacks the local player's info, the button keeps its last
 * state.
 */
using UnityEngine;

public class ContinueBattle : MonoBehaviour
{
	public UIButton m_Button;


	void Awake()
	{
		m_Button.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && 
		    SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode() == false &&
		    SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId) != null)
		{
			if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_BattleState == MultiPlay_PlayerInfo.BattleState.Dead &&
			    SingletonMonoBehaviour<InGameCardManager>.Instance.TouchMode == InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MULTI_DEAD)
			{
				m_Button.gameObject.SetActive(true);
			}
			else
			{
				m_Button.gameObject.SetActive(false);
			}
		}
	}

	public void SendContinue()
	{
	}
}
