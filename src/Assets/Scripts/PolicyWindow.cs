/*
 * Policy consent window that forwards its three button presses to callbacks set through the
 * setPush methods. OK and NO also destroy the window afterwards while m_IsDestroy is true.
 */
using UnityEngine;

public class PolicyWindow : MonoBehaviour {

	public delegate void PushActBtnDel();
	
	private PushActBtnDel m_cb_policy = null;
	
	private PushActBtnDel m_cb_consent = null;
	
	private PushActBtnDel m_cb_close = null;

	/// <summary>
	/// When false, OK and NO leave the window alive, and the caller must call windowDestroy itself.
	/// </summary>
	public bool m_IsDestroy = true;
	
	public void setPush_WEB(PushActBtnDel del)
	{
		m_cb_policy = del;
	}
	public void setPush_OK(PushActBtnDel del)
	{
		m_cb_consent = del;
	}
	public void setPush_NO(PushActBtnDel del)
	{
		m_cb_close = del;
	}
	
	public void windowDestroy()
	{
		NGUITools.Destroy(gameObject);
	}
	
	public void OnPushBtn_WEB()
	{
		// A callback that was never set turns the press into a no-op.
		if (m_cb_policy != null) {
			m_cb_policy();
		}
	}
	
	public void OnPushBtn_OK()
	{
		if (m_cb_consent != null) {
			m_cb_consent();
		}
		
		if (m_IsDestroy) {
			windowDestroy();
		}
	}
	
	public void OnPushbtn_NO()
	{
		if (m_cb_close != null) {
			m_cb_close();
		}
	
		if (m_IsDestroy) {
			windowDestroy();
		}
	}
}
