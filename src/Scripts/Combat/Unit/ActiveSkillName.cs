using UnityEngine;

public class ActiveSkillName : MonoBehaviour {

	public TextMesh m_SkillName;
	bool m_Init;
	bool m_IsEnd;
	public bool End
	{
		set{m_IsEnd = value;}
		get{return m_IsEnd;}
	}

	void Awake () {

	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// The object is destroyed only once both Init and End have been set, so setting End before
		// Init keeps it alive.
		if( m_Init == true && m_IsEnd == true )
		{
			Destroy(gameObject);
		}
	}

	public void Init( string skillName )
	{
		m_SkillName.text = skillName;
		m_Init = true;
	}
}
