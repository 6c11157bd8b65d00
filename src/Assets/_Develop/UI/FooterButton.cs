/*
 * A footer button that plays a start clip when selected and an end clip when deselected through
 * the legacy Animation component, and can switch its BoxCollider on or off.
 */
using UnityEngine;

public class FooterButton : MonoBehaviour
{
	#region Member
	[SerializeField]
	private AnimationClip	m_StartAnim	= null;
	[SerializeField]
	private AnimationClip	m_EndAnim	= null;
	[SerializeField]
	private bool			is_AnimStart;
	[SerializeField]
	private UISpriteAnimation	m_Animation = null;
	#endregion

	private void Awake ()
	{

		// Each clip is registered under its own name, which PlayStartAnim and PlayEndAnim use.
		animation.AddClip( m_StartAnim, m_StartAnim.name );
		animation.AddClip( m_EndAnim, m_EndAnim.name );
		is_AnimStart = false;
	}

	private void Start ()
	{
		
	}

	public void PlayStartAnim()
	{
		// A selected button ignores repeat presses until PlayEndAnim clears the flag.
		if( is_AnimStart )
			return;

		is_AnimStart = true;
		animation.Play( m_StartAnim.name );
		//	アニメーションリセット
		if( m_Animation ){
			m_Animation.Reset();
		}
	}
	public void PlayEndAnim()
	{
		is_AnimStart = false;

		animation.Play( m_EndAnim.name );
	}

	//	ボタンの有効可否
	public void ColliderEnable( bool enable )
	{
		GetComponent<BoxCollider>().enabled = enable;
	}
}
