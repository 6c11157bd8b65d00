/*
 * Swaps the active title submenu behind a black overlay and owns the fade tweens. changeMenu
 * starts a coroutine that fades out and runs PostProcess on the old submenu, then hides it and
 * moves it off-screen. It then runs PreProcess on the new submenu, shows it at the origin and
 * fades back in. m_IsMove blocks a second change while one is running, so overlapping requests are
 * dropped rather than queued.
 */
using UnityEngine;
using System.Collections;

public class TitleTransitionManager : SingletonMonoBehaviour<TitleTransitionManager>
{

	[SerializeField]
	private GameObject m_ActiveObj;
	[SerializeField]
	private UISprite m_BlackBoard;

	//非アクティブの時は、ここに座標を送る
	private Vector3 m_EscPos = new Vector3(1000f,1000f,0f);
	private bool m_IsMove = false;


    private void Start()
    {
		// The initially assigned object gets PreProcess only when it carries a TitleMain
		// component.
		TitleMain tm = m_ActiveObj.GetComponent<TitleMain>();
		if( tm != null ){
			tm.PreProcess();
		}
    }

    public IEnumerator LoadWait()
    {
		bool fade_end = false;
		this.FadeIn(0.3f, ()=> { fade_end = true; } );
		while(fade_end == false)
			yield return null;
		yield return null;
    }

    ////================================================================================
    ////メニューを入れ替える
    ////================================================================================
	public void changeMenu( GameObject next ){
		StartCoroutine( WaitChangeMenu( next ) );
	}

	private IEnumerator WaitChangeMenu( GameObject next ){
		// Requests for the current menu, for null, or made during a running transition end here
		// with no fade.
		if( m_ActiveObj == next ){
			yield break;
		}

		if( m_IsMove ){ yield break; }

		if( next == null ){ yield break; }
		m_IsMove = true;

		var fade_end = false;
		this.FadeOut(0.3f, ()=> { fade_end = true; } );
		while(fade_end == false)
			yield return null;

		if( m_ActiveObj != null ){
			SubMenuBase sceneObjPost = m_ActiveObj.GetComponent<SubMenuBase>();
			if( sceneObjPost ){
				LHDebug.Log( "起動終了　事後処理"+sceneObjPost );
				sceneObjPost.PostProcess();
			}
			m_ActiveObj.SetActive( false );
			m_ActiveObj.transform.localPosition = m_EscPos;
		}
		m_ActiveObj = next;

		SubMenuBase sceneObj = m_ActiveObj.GetComponent<SubMenuBase>();
		if( sceneObj ){
			LHDebug.Log( "起動　開始　事前処理"+sceneObj );
			sceneObj.PreProcess();
		}
		m_ActiveObj.transform.localPosition = Vector3.zero;
		m_ActiveObj.SetActive( true );

		fade_end = false;
		this.FadeIn(0.3f, ()=> { fade_end = true; } );
		while(fade_end == false)
			yield return null;

		m_IsMove = false;

	}

	public void FadeOut(float time, System.Action endEvent = null)
	{
		var data = new TweenData(this.gameObject, TweenType.LinearIn, time, (float val) =>
		{
			// The overlay alpha follows the tween value. FadeIn uses 1 minus that value, so the
			// same tween reveals the screen instead.
			m_BlackBoard.color = new Color(0f, 0f, 0f, val);
		});
		data.Play((TweenData d) =>
		{
			if(endEvent != null) endEvent();
		});
	}

	public void FadeIn(float time, System.Action endEvent = null)
	{
		var data = new TweenData(this.gameObject, TweenType.LinearIn, time, (float val) =>
		{
			m_BlackBoard.color = new Color(0f, 0f, 0f, 1f - val);
		});
		data.Play((TweenData d) =>
		{
			if(endEvent != null) endEvent();
		});
	}

}
