/*
 * Controls the draw pile: its tint and click availability, its Animator states, and timed
 * coroutines that report draw progress through public flags. Play_Draw sets isAnimation, waits for
 * the length of the draw curve at its speed, then raises execCardOut for other code to pick up.
 * isStockFreeze is raised for a quarter second at the start. Coroutines that can restart are
 * started by name, so StopCoroutine with the same name cancels an earlier run.
 */
using UnityEngine;
using System.Collections;
using CybeVex;
using System.Collections.Generic;

/// <summary>
/// インゲームシーンのステージレイアウトカード置き場を管理するクラス
/// インゲームシーンのProcessに依存しない形で作る
/// </summary>
public class InGameLayoutStock : SingletonMonoBehaviour<InGameLayoutStock>{
	public bool isAnimation{get;private set;} // デッキゆれアニメーション中かどうか
	public bool isStockFreeze{ get; private set;}
	public bool isActiveDraw{ get; private set;}
	public bool execCardOut{ get; private set;} // カードを引くプロセッサ

	private const float DEFAULT_SPEED_ANIMATOR 											= 1.0f;
	private const float PAUSE_SPEED_ANIMATOR												= 0.0f;

 	public float 				pos_x;
 	public float 				pos_y;
	public AnimationCurveCustom	curve_OnDraw;
	public AnimationCurveCustom	curve_CanNotDraw;
	public Animator			animatorStock;								// 山札のアニメーター
	AnimationCurveCustom	curCurve; // 今流したいカーブ
	// 夜会話時のデッキ消しに必要なもの

	public GameObject	yamafuda_cardback01;		// インゲーム中の非表示になるカードタップ場所　通常カードの 最後のカードを入れるもの

	public void DisableClick()
	{
		isActiveDraw = false;
		// The singleton's SpriteRenderer is dimmed to 40% grey when drawing is disabled;
		// EnableClick restores white.
		SingletonMonoBehaviour<InGameLayoutStock>.Instance.gameObject.GetComponent<SpriteRenderer>().color = new Color( 0.4f , 0.4f ,0.4f);
	}
	public void EnableClick()
	{
		isActiveDraw = true;
		SingletonMonoBehaviour<InGameLayoutStock>.Instance.gameObject.GetComponent<SpriteRenderer>().color = new Color( 1f , 1f ,1f);
	}


	// Use this for initialization
	IEnumerator Start () {
		isActiveDraw = true;
		execCardOut = false;
		// isActiveDraw is set before the 0.5 s wait. Placement and stopping the sign animation
		// happen only after the wait.
		yield return new WaitForSeconds(0.5f);
		isAnimation = false;
		transform.SetLocalPosX( pos_x );
		transform.SetLocalPosY( pos_y );
		Stop_PlayAnimator_YamafudaSign();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetVisible( bool state){
		if( state ){
			// Hides the pile by moving it far along z instead of deactivating it, so its Animator
			// and coroutines keep running.
			transform.SetPosZ( 0 );
		} else {
			transform.SetPosZ( 10000 );
		}
	}

	void OnDestroy(){
	}


	public void OnOpenMenu(){
		SetAnimatorPause( true );
	}
	public void OnCloseMenu(){
		SetAnimatorPause( false);
	}
	public void SetAnimatorPause( bool isPause){
		if( isPause ==  true ){
			// Speed 0 freezes the Animator where it is; 1 resumes at normal speed.
			animatorStock.speed = PAUSE_SPEED_ANIMATOR;
		} else {
			animatorStock.speed = DEFAULT_SPEED_ANIMATOR;
		}
	}

	[ContextMenu("めくる L")]
	public void Play_Animator_StockL(){ // プレイヤーが左手
		animatorStock.Play( "Yamafuda_TurnUp_L" );
	}
	[ContextMenu("めくる R")]
	public void Play_Animator_StockR(){	// 右手デバック用にいる
		animatorStock.Play( "Yamafuda_TurnUp_R" );
		
	}
	[ContextMenu("めくれない")]
	public void Play_Animator_StockCanNot(){
		animatorStock.Play( "Yamafuda_tremor" );
	}


	[ContextMenu("ドローアニメーション")]
	public void Play_Draw(){
		curCurve= curve_OnDraw;
		// Stopping by name before starting means a new draw restarts the timing instead of running
		// two draws side by side.
		StopCoroutine("_Play_Draw");
		StartCoroutine("_Play_Draw");
	}
	[ContextMenu("ドロー不可アニメーション")]
	public void Play_CanNotDraw(){
		curCurve= curve_CanNotDraw;
		// Started from an IEnumerator rather than by name, so StopCoroutine with a name cannot
		// stop it.
		StartCoroutine( _Play_CanNotDraw( curve_CanNotDraw) );
	}

	public void WaitFor_PlayAnimator_YamafudaSign(){
		StopCoroutine("_WaitFor_PlayAnimator_YamafudaSign");
		StartCoroutine("_WaitFor_PlayAnimator_YamafudaSign");
	}
	IEnumerator _WaitFor_PlayAnimator_YamafudaSign(){
		// Waits for the card manager's time_WaitCardSign, then plays the sign state on Animator
		// layer 1.
		yield return new WaitForSeconds( InGameCardManager.Instance.time_WaitCardSign);
		PlayCardSign();
	}

	public void PlayCardSign(){
		animatorStock.Play( "Yamafuda_Sign" , 1);
	}

	public void Stop_PlayAnimator_YamafudaSign(){
		StopCoroutine("_WaitFor_PlayAnimator_YamafudaSign");
		transform.localScale = Vector3.one;
		// Cancels any pending sign, resets the scale and puts layer 1 into the Freeze state.
		animatorStock.Play( "Freeze" , 1);
	}
	



	IEnumerator _Play_Draw(){
		StartCoroutine( FreezeStock( 0.25f ) );

		isAnimation = true;

		// 山札振動アニメーション
		if( CommonDataManager.Instance.m_SystemData.IsLeftHand ){ Play_Animator_StockL(); }
		else 	{ Play_Animator_StockR();	}


		execCardOut = false;
		AnimationCurveCustom	curve			= curCurve;
		AnimationCurve			curve_scale 	= curve.curve;
		float 					scale_time 		=  curve.scale_time;
		// Under the SLOW ailment the progress rate is divided by 1.4285715, so the draw wait lasts
		// about 1.43 times as long.
		if( PlayerStatusAilement.Instance.IsAilement( PlayerStatusAilement.STATUS.SLOW ) ){
			scale_time = scale_time / 1.4285715f;
		}
		float t = 0;
		while( t < curve_scale[curve_scale.length-1].time ){
			t += Time.deltaTime * scale_time;
			yield return null;
		}
		// execCardOut becomes true after the wait and stays true until the next draw resets it;
		// isAnimation clears one frame later.
		execCardOut = true;
		yield return null;
		isAnimation = false;
	}
	IEnumerator FreezeStock(float time)
	{
		isStockFreeze = true;

		yield return new WaitForSeconds( time );

		isStockFreeze = false;
	}




	IEnumerator _Play_CanNotDraw( AnimationCurveCustom curve ){
		Play_Animator_StockCanNot();
		float 	t		= 0;
		float	t2		= 0;
		// t advances by scale_time3 per second, and t2 is t times scale_time2; the loop ends once
		// t2 reaches the last key of curve2. Example: scale_time3 of 2 and scale_time2 of 0.5 make
		// t2 grow by 1 per second.
		while( t2 < curve.curve2[curve.curve2.length-1].time ){
			t 	+= Time.deltaTime * curve.scale_time3;
			t2 = t * curve.scale_time2;
			yield return null;
		}

		yield return null;
	}
}
