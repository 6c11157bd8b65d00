/*
 * Waits one frame at a time until the stage data holds a non-empty event name, then copies it once
 * into m_EventName; later changes are not picked up.
 */
using UnityEngine;
using System.Collections;

public class SetEventName : MonoBehaviour {

	public	UILabel		m_EventName;

	// Use this for initialization
	void Awake ()
	{
		
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(SetEventLabel());
	}

	IEnumerator SetEventLabel()
	{
		while(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectEventName == string.Empty)
		{
			yield return null;
		}
		m_EventName.text = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectEventName;

		yield return null;
	}
}
