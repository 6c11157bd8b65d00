using UnityEngine;

public class SetRoomName : MonoBehaviour {

	public	UILabel		m_RoomName;

	// Use this for initialization
	void Awake ()
	{
		
	}
	
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Copied every frame so the label follows any change to the room name.
		if(m_RoomName != null && SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null)
		{
			m_RoomName.text = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomName;
		}
	}
}
