/*
 * Shows the start button only to the room master once the room is full and the local player's
 * character info reports READY. If those checks pass but the info is null, the button keeps its
 * last state; Awake starts it hidden.
 */
using UnityEngine;

public class GameStartButton : MonoBehaviour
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
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster() &&
		    SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsRoomMaxPlayer())
		{
			if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId) != null)
			{
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_ReadyState == (int)MultiPlay_PlayerColumn.ReadyState.READY)
				{
					m_Button.gameObject.SetActive(true);
				}
				else
				{
					m_Button.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			m_Button.gameObject.SetActive(false);
		}
	}
}
