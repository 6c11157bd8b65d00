/*
 * One deck-menu button with a cover and an unlock effect. CoverText sets the open text and starts
 * the effect when unlockable, and CoverOpen hides the cover and stops the effect once open.
 */
using UnityEngine;

public class SubMenu_DECK0_Btn : MonoBehaviour {
	[SerializeField] GameObject m_Caver;
	[SerializeField] UILabel m_CaverText;
	[SerializeField] GameObject m_UnLockEffect;
	[SerializeField] GameObject m_Btn;

	void Awake () {
	}
	
	void Start () {
	}

	public void CoverText( bool b ){
		if( b ){
			m_CaverText.text = Localization.Get( "Deck_Btn_Text_OPEN" );
			SetUnLockEffect( true );
		}
	}
	public void CoverOpen( bool b ){
		m_Caver.SetActive( !b );
		if( b ){
			SetUnLockEffect( false );
		}
	}

	/// <summary>
	/// The object is activated before its Animator is enabled, and the Animator is disabled before
	/// the object is deactivated.
	/// </summary>
	public void SetUnLockEffect( bool isSet ){
		if( isSet ){
			m_UnLockEffect.SetActive( true );
			m_UnLockEffect.GetComponent<Animator>().enabled = true;
		} else {
			m_UnLockEffect.GetComponent<Animator>().enabled = false;
			m_UnLockEffect.SetActive( false );
		}
	}
}
