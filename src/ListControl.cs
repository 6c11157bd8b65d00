/*
 * Swaps which window the upper screen shows: the current window's animation plays backwards and
 * the next one's plays forwards. Start copies the inspector origins into the working pair, and
 * SetNextWindow lets a parent ListControl replace that pair. IsWindow_In reports whether either
 * animation is still playing.
 */
using UnityEngine;

public class ListControl : MonoBehaviour
{
	// 親用ボタン
	[SerializeField]
	public ListControl			m_MenuButton = null;

	// 右上の表示が切り替わる前のウィンドウ
	[SerializeField]
	public Transform	m_ViewSetWindowSelfOrigine = null;

	[SerializeField]
	private Transform	m_ViewSetWindowSelf = null;

	// 右上の表示が切り替わる後(表示するウィンドウ)
	[SerializeField]
	public Transform	m_ViewSetWindowNextOrigine = null;

	[SerializeField]
	private Transform	m_ViewSetWindowNext = null;
	
	void Awake()
	{
	}
	
	void Start()
	{
		m_ViewSetWindowSelf = m_ViewSetWindowSelfOrigine;
		m_ViewSetWindowNext = m_ViewSetWindowNextOrigine;
	}

	/// <summary>
	/// 上画面への描画を別のに切り替える(親用).
	/// </summary>
	public void ViewSetWindow_In()
	{
		if (m_ViewSetWindowSelf != null) 
		{
			Animation anim = m_ViewSetWindowSelf.animation;
			AnimationUtil.ReversePlay( anim );
		}
		if (m_ViewSetWindowNext != null) 
		{
			Animation anim = m_ViewSetWindowNext.animation;
			AnimationUtil.NormalOrderPlay( anim );
		}
		// 上アニメーションの切り替え処理＠メインメニュー用
		if (m_MenuButton != null) {
			// The parent's current window becomes the one just shown, with no next window to open.
			m_MenuButton.SetNextWindow (m_ViewSetWindowNext, null);
		}
	}

	// 上アニメーションの切り替え処理＠メインメニュー用 
	public void SetNextWindow(Transform in_self, Transform in_next)
	{
		m_ViewSetWindowSelf = in_self;
		m_ViewSetWindowNext = in_next;

		// The origins are restored only when both are null; the call above passes null as next, so
		// the parent restores only if this control's next window is also null.
		if( m_ViewSetWindowSelf == null && m_ViewSetWindowNext == null )
		{
			m_ViewSetWindowSelf = m_ViewSetWindowSelfOrigine;
			m_ViewSetWindowNext = m_ViewSetWindowNextOrigine;
		}
	}

	public bool IsWindow_In()
	{
		if (m_ViewSetWindowSelf != null)
		{
			Animation anim = m_ViewSetWindowSelf.animation;
			if (AnimationUtil.IsPlaying (anim)) 
			{
				return true;
			}
		}
		if (m_ViewSetWindowNext != null) 
		{
			Animation anim = m_ViewSetWindowNext.animation;
			if (AnimationUtil.IsPlaying (anim)) 
			{
				return true;
			}
		}
		return false;
	}
}
