/*
 * When online, shows the start button while the card manager's MultiStartButton flag is false and
 * hides it when true. Offline or without a network manager, it keeps its last state, which is
 * hidden from Awake.
 */
using UnityEngine;

public class GameStartButton_Battle : MonoBehaviour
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
		    SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode() == false)
		{
			if (SingletonMonoBehaviour<InGameManager>.Instance.CardMan.MultiStartButton == false)
			{
				m_Button.gameObject.SetActive(true);
			}
			else
			{
				m_Button.gameObject.SetActive(false);
			}
		}
	}
}
