/*
 * Each frame, copies a target's world position, local scale and active state onto this icon.
 */
using UnityEngine;

public class ListIconUnitMix1_Effect : ListIcon2 {
	[SerializeField]
	private	GameObject	m_targetOBJ;

	void Update ()
	{
		gameObject.transform.position = m_targetOBJ.transform.position;
		gameObject.transform.localScale = m_targetOBJ.transform.localScale;

		// Once this deactivates itself its Update stops, so it stays off until something else
		// reactivates it.
		gameObject.SetActive( m_targetOBJ.GetActive() );
	}
	public void SetTarget( GameObject _targetOBJ )
	{
		m_targetOBJ = _targetOBJ;
	}

}
