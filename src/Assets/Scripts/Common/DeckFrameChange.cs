/*
 * Deck screen component holding serialized lists of parameter and S_Skill objects and their two
 * frames, and exposing a public FmameChange(bool) entry point.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckFrameChange : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> m_Params;
	[SerializeField]
	private List<GameObject> m_S_Skill;

	[SerializeField]
	private GameObject m_ParamsFrame;
	[SerializeField]
	private GameObject m_S_SkillFrame;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void FmameChange(bool view) {
	}
}
