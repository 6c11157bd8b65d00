/*
 * Shows and hides three overlay effects (connection wait, download and loading), each created from
 * a serialized prefab under a parent that depends on the current scene. Each effect is tracked by
 * a field, and the Is* properties report whether that field is set. Start calls create at most one
 * instance per kind, and end calls destroy it and clear the field. The connection effect can be
 * kept up for a minimum time: startConnect records when it began, and endConnect defers
 * destruction to a coroutine that waits out the rest of that time, then fires an optional
 * callback. In the "Game" scene, created effects are moved to layer 8.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadEffectManager : SingletonMonoBehaviour<LoadEffectManager>
{
	/// <summary>
	/// Callback stored by endConnect and invoked by WaitForDelete after the connect effect is
	/// destroyed, then cleared.
	/// </summary>
	private EndEffectDel m_end_del;

	private	GameObject m_EffectParent;
	//コネクション待受用
	[SerializeField] private GameObject m_ConnectEffectPrefs;
	private ConnectEffect m_ConnectEffect = null;
	//データダウンロード
	[SerializeField] private GameObject m_DownloadEffectPrefs;
	private DownLoading m_DownloadEffect = null;
	//ロード中
	[SerializeField] private GameObject m_LoadingEffectPrefs;
	private GameObject m_LoadingEffect = null;

	public bool IsConnect { get{ return ( m_ConnectEffect != null ); } }
	public bool IsDowload { get{ return ( m_DownloadEffect != null ); } }
	public bool IsLoding { get{ return ( m_LoadingEffect != null ); } }

	/// <summary>
	/// Set only when startConnect gets a positive wait; with a zero wait m_WaitTime is 0, so the
	/// computed delay is negative and clamps to 0.
	/// </summary>
	DateTime	m_StartTime;
	float m_WaitTime;
	void Awake()
	{
	
	}

	void Start()
	{

	}

	public void startConnect( float wait_time = 0 )
	{
		// A call while the effect already exists is ignored, including its wait_time.
		if( m_ConnectEffect == null )
		{
			GameObject go_ce = NGUITools.AddChild( getRootObject(), m_ConnectEffectPrefs );
			m_ConnectEffect = go_ce.GetComponent<ConnectEffect>();
			
			if( IsInGameObject() )
				m_ConnectEffect.gameObject.layer = 8;

			m_WaitTime = wait_time;
			if ( m_WaitTime > 0 )
			{
				m_StartTime = DateTime.Now;
			}
		}
	}
	
	public void endConnect( EndEffectDel del = null )
	{
		if( m_ConnectEffect != null )
		{
			m_end_del = del;
			StartCoroutine( WaitForDelete() );
		}
	}

	private IEnumerator WaitForDelete()
	{
		// Remaining minimum display time: with wait_time 2 and endConnect after 0.5 s, wait_sec is
		// 1.5; after 3 s it is -1 and clamps to 0.
		TimeSpan ts = DateTime.Now - m_StartTime;
		float wait_sec = (float)(m_WaitTime - ts.TotalSeconds);
		if ( wait_sec < 0 ) wait_sec = 0;
		yield return new WaitForSeconds( wait_sec );
		deleteConnectEffect();

		if ( m_end_del != null ) { m_end_del(); }
		m_end_del = null;
	}
	
	private void deleteConnectEffect()
	{
		if( m_ConnectEffect != null )
		{
			NGUITools.Destroy( m_ConnectEffect.gameObject );
			m_ConnectEffect = null;
		}
	}

	public void startDownload()
	{
		if( m_DownloadEffect == null )
		{
			GameObject go_de = NGUITools.AddChild( getRootObject(), m_DownloadEffectPrefs );
			m_DownloadEffect = go_de.GetComponent<DownLoading>();
			
		}
		// Outside the null check, so the layer is applied again even when the effect already
		// exists.
		if( IsInGameObject() )
			m_DownloadEffect.gameObject.layer = 8;
	}
	
	public void endDownload()
	{
		if( m_DownloadEffect != null )
		{
			NGUITools.Destroy( m_DownloadEffect.gameObject );
			m_DownloadEffect = null;
		}
	}

	public void startLoading()
	{
		if( m_LoadingEffect == null )
		{
			GameObject go_le = NGUITools.AddChild( getRootObject(), m_LoadingEffectPrefs );
			m_LoadingEffect = go_le;

			if( IsInGameObject() )
				m_LoadingEffect.gameObject.layer = 8;
		}
	}
	
	public void endLoading()
	{
		if( m_LoadingEffect != null )
		{
			NGUITools.Destroy( m_LoadingEffect );
			m_LoadingEffect = null;
		}
	}

	/// <summary>
	/// Parent for new effects: the UIRoot in "Game", the TitleTransitionManager in "Title",
	/// otherwise the MainMenu; the matching object must exist in the scene.
	/// </summary>
	private GameObject getRootObject()
	{
		GameObject go;
		if( IsInGameObject() ){
			UIRoot obj = GameObject.FindObjectOfType( typeof( UIRoot ) ) as UIRoot;
			go = obj.gameObject;
		} else if( Application.loadedLevelName == "Title" ) {
			TitleTransitionManager obj = GameObject.FindObjectOfType( typeof( TitleTransitionManager ) ) as TitleTransitionManager;
			go = obj.gameObject;
		}else{
			MainMenu obj = GameObject.FindObjectOfType( typeof( MainMenu ) ) as MainMenu;
			go = obj.gameObject;
		}
		return go;
	}
	
	private bool IsInGameObject()
	{
		return Application.loadedLevelName == "Game";
	}
	
	public delegate void EndEffectDel();
}
