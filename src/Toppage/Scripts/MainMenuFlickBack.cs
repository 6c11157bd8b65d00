/*
 * Turns a rightward drag of at least m_FlipMargne in a single drag event into a back navigation,
 * at most once per drag.
 */
using UnityEngine;

public class MainMenuFlickBack : MonoBehaviour 
{
	[SerializeField]
	bool	m_Drag;
	[SerializeField]
	float	m_FlipMargne = 20.0F;
	
	
	void OnDragStart( )
	{
		Debug.Log( "DRAG START: " );
		m_Drag = true;
	}

	void OnDrag ( Vector2 delta )
	{
		if (!m_Drag) { return ;}
		
		Debug.Log( "DRAG: x" + delta.x );
		if (delta.x >= m_FlipMargne)
		{
			MainMenu.Instance.BackMenu();
			m_Drag = false;
		}
	}

	void OnDragEnd()
	{ 
		Debug.Log( "DRAG END: " );
		m_Drag = false;
	}
}
