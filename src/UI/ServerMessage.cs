/*
 * Shows m_Message while online, before SceneState.Start and disconnected, and hides it again once
 * the connection returns or offline mode is active. m_ServerMessageFlag records that Update turned
 * the message on, so SetActive runs only on a change. From the Start scene state onward Update
 * leaves the message as it is. DispOn and DispOff set it directly without touching the flag.
 */
using UnityEngine;

public class ServerMessage : MonoBehaviour {
	public GameObject	m_Message;
	private bool		m_ServerMessageFlag;

	void Awake()
	{
		// Hidden from Awake on, so nothing shows before the first connection check.
		m_Message.SetActive (false);
	}



	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		//オフラインモードでない
		if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode () == false )
		{
			//メニューシーンからゲーム開始までのシーン状態だったら処理を続ける
			if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkSceneState < InGameNetWorkManager.SceneState.Start )
			{
				//サーバーに接続されていない状態で
				if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false && m_ServerMessageFlag == false )
				{
					m_Message.SetActive (true);
					m_ServerMessageFlag = true;
				}
				//サーバーに接続されている状態で
				else if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == true && m_ServerMessageFlag == true )
				{
					m_Message.SetActive (false);
					m_ServerMessageFlag = false;
				}
			}
		}
		//オフラインモード
		else
		{
			m_Message.SetActive(false );
			m_ServerMessageFlag = false;
		}
	}

	//画像を表示
	public void DispOn()
	{
		m_Message.SetActive(true );
	}

	//画像を非表示
	public void DispOff()
	{
		m_Message.SetActive(false );
	}
}
