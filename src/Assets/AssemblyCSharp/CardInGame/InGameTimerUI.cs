/*
 * Drives the in-game countdown: StartCountDown sets the remaining time and starts the CountDown
 * coroutine, which lowers the time on each unpaused frame and redraws the two digit sprites
 * through SetTime. When time reaches zero, BackCountDown keeps the clock running for the extra
 * quarter second that GetRawTime adds, then sets isBackCountEnd and, half a second later, asks the
 * card manager to end field card collection. The time field is shared by every coroutine here, and
 * each of them waits without advancing while the card manager is in menu touch mode. Start must
 * run first, because it builds the 18 meter segments that SyncParts colors.
 */
using System.Collections;
using UnityEngine;
/// <summary>ゲームの残り時間を表示する。</summary>
public class InGameTimerUI : SingletonMonoBehaviour<InGameTimerUI> {

	//********
	//reformer
	//********
	private float time_delay{
		// Extra seconds that GetRawTime adds, so BackCountDown keeps running until time falls
		// below -0.25.
		get{return 0.25f;}
	}
	
	//*****
	//Timer
	//*****
	/// <summary>残りの時間を表示するラベル。</summary>
	public UILabel label_time;

	public Animator animatorTimeBoard;

	[HeaderAttribute("タイマー数字オブジェクト")]
	public GameObject timerWindow;
	public SpriteRenderer timerWindowRenderer;
	public SpriteRenderer timerNumRenderer1;
	public SpriteRenderer timerNumRenderer2;
	public Transform timerNumber;
	
	/// <summary>
	/// Remaining seconds, read and changed by SetTime, CountDown and BackCountDown; CountDown
	/// clamps it to 0 at time-up and BackCountDown then lowers it past zero.
	/// </summary>
	[Range(0,19),SerializeField,Space]
	/// <summary>コールダウンのし始めの時間。</summary>
	private	float time = 5;

	/// <summary>この値が真の場合、カウントダウンを行いません。</summary>
	public bool isWaitForStartCountDown=true;

	[Range(0,1)]
	public float shift_add=0.1f;

	[HeaderAttribute("タイマー数字画像(0～9)")]
	public Sprite[] sprite_TimerNumber = new Sprite[10];

	/// <summary>カウントダウン終了までの間、赤く点滅し始める時間</summary>
	[Range(0,1.5f)]
	public float time_StartFlash = 0.8f;

	//時間切れだったらtrue
	public bool isTimeUp{
		// CountDown stops at 0, so in the normal flow this becomes true only while BackCountDown
		// is running.
		get{
			return this.time < 0;
		}
	}
	//バックカウント終了だったらtrue
	private bool _isBackCountEnd;
	public bool isBackCountEnd{
		get{return _isBackCountEnd;}
		private set{_isBackCountEnd=value;}
	}
	//リセットする
	public void Reset(){
		this.isBackCountEnd = false;
	}
	//バックカウント終了
	public void BackCountEnd(){
		this.isBackCountEnd = true;
	}

	//残り時間をセットする。
	private void SetTime(float time){
		// Every time change made through here also redraws the digits; direct writes to the field,
		// as in BackCountDown, leave the display as it was.
		this.time = time;
		this.SyncTimeNumber();
	}
	//残り時間を取得する
	public float GetTime(){return this.time;}

	//数字部分を指定する。
	private void SetNumber(int num){
		// Splits num into ones (n3) and tens (n2): 15 gives n3 = 5 and n2 = 1. num must stay below
		// 100 so that n2 indexes within the ten digit sprites.
		int n3 = num % 10;
		int n2 = (num-n3)/10;

		// With no tens digit, the tens sprite is blanked and the number shifts 12 units left, so 7
		// is drawn as a single digit at x -12.
		if(n2 <= 0){
			this.timerNumRenderer1.sprite = null;
            this.timerNumber.SetLocalPosX(-12);
		}
		else {
			this.timerNumRenderer1.sprite = sprite_TimerNumber[n2];
            this.timerNumber.SetLocalPosX(0);
		}

		// n3 is negative only when num is negative, because C# % keeps the sign of the dividend;
		// the ones digit is then left blank.
		if(n3 < 0){
			this.timerNumRenderer2.sprite = null;
		}
		else {
			this.timerNumRenderer2.sprite = sprite_TimerNumber[n3];
		}
	}

	//生の残り時間を取得する
	public float GetRawTime(){return this.time + time_delay;}

	[SerializeField]
	private float scale_time_warning=1;

	/// <summary>カウントダウン演出中</summary>
	public bool isCountDown=false;
    bool isFreese{
        get{
            // While this is true, the countdown and animation coroutines yield without advancing
            // their clocks.
            return SingletonMonoBehaviour<InGameCardManager>.Instance.TouchMode == InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MENU;
        }
    }
	/// <summary>
	/// Counts plays of the red-on animation so that CountDown plays it once per run; CountDown
	/// resets it to 0 when it starts.
	/// </summary>
	private int cnt_effect = 0;
	public void HideTimerWindow(){
		// Parks the window far above the view instead of deactivating it.
		this.timerWindow.transform.position = new Vector3(0,99999,0);
	}

	public void SetTimerWindow_Upper(){
		this.SetTime(SingletonMonoBehaviour<InGameCardManager>.Instance.GAME_PLAY_TIME);
		// In a tutorial, the window and both digits follow the tutorial manager's flag; otherwise
		// only the window sprite is re-enabled.
		if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial){
			if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isShowTimerWindow==true){
				this.timerWindowRenderer.gameObject.SetActive(true);
				this.timerWindowRenderer.enabled = true;
				this.timerNumRenderer1.enabled = true;
				this.timerNumRenderer2.enabled = true;
			}else{
				this.timerWindowRenderer.gameObject.SetActive(false);
				this.timerWindowRenderer.enabled = false;
				this.timerNumRenderer1.enabled = false;
				this.timerNumRenderer2.enabled = false;
			}
		}else{
			this.timerWindowRenderer.enabled = true;
		}

		this.timerWindow.transform.position = new Vector3(0,-322,0);
	}

	public AnimationCurve curve_TimerWindowMove;
	public void SetTimerWindow_Lower(){
		// MoveToY advances curve time at ten times real time, so a curve whose last key is at 1
		// finishes in 0.1 seconds.
		this.timerWindowRenderer.enabled = false;
		StartCoroutine(ExtendTransform.MoveToY(this.timerWindow.transform,-447f,curve_TimerWindowMove,10));
	}

	public bool M_IsPlaySe { get { return this.m_IsPlaySe; } }

	[ContextMenu("Play_TimeOpen")]
	void PlayAnimator_TimeOpen() {
		this.animatorTimeBoard.Play("player_board_Set_TimeOpen");
	}
	[ContextMenu("Play_TimeRedON")]
	void PlayAnimator_TimeRedON() {
		this.animatorTimeBoard.Play("player_board_Set_TimeRedON");
	}
	[ContextMenu("Play_TimeClose")]
	public void PlayAnimator_TimeClose() {
		this.animatorTimeBoard.Play("player_board_Set_TimeClose");
	}


	//*****************
	//sync attack timer
	//*****************

	private void SyncTimeNumber(){
		// Rounds up, so 4.2 seconds left shows 5 and 0.01 shows 1.
		this.SetNumber(Mathf.CeilToInt(this.GetTime()));
	}

	void Start(){
		// The red overlay starts fully transparent.
		this.uiSprite_redeffect.color = new Color(1f,1f,1f,0f);
		// The segments must be built before anything calls SyncParts or RedParts, because both
		// index uisprites_parts.
		this.SetParts();

		this.label_time.enabled = false;
		// The meter stays hidden and the window stays parked until a countdown starts.
		this.SetHide(true);
		this.HideTimerWindow();
		this.SetTime(SingletonMonoBehaviour<InGameCardManager>.Instance.GAME_PLAY_TIME);
	}

	UI2DSprite[] uisprites_parts;

	[SerializeField]GameObject obj_parts;
	[SerializeField]GameObject obj_body;
	[SerializeField]UI2DSprite uiSprite_redeffect;
	[SerializeField]Sprite spr_red;
	[SerializeField]Sprite spr_green;
	
	GameObject[] array_parts;

	[ContextMenu("SetParts")]
	void SetParts(){
		// Builds an 18-segment ring: entry 0 is obj_parts itself, and each copy made under
		// obj_body is rotated i*20 degrees from it (360/18).
		int size = 18;
		array_parts = new GameObject[size];
		this.uisprites_parts = new UI2DSprite[size];
		array_parts[0] = this.obj_parts;
		for(int i=1;i < size;i++){
			array_parts[i] = NGUITools.AddChild(this.obj_body,this.obj_parts);
			array_parts[i].transform.rotation = this.obj_parts.transform.rotation;
			array_parts[i].transform.Rotate(new Vector3(0,0,i*360/18));
		}

        // The body grows by 1.5 times on every run of SetParts, including runs started from the
        // context menu.
        this.obj_body.transform.localScale *= 1.5f;

		for(int i=0;i < size;i++){
			// The sprite that SyncParts swaps sits on each segment's first child.
			this.uisprites_parts[i] = array_parts[i].transform.GetChild(0).GetComponent<UI2DSprite>();
		}

		this.SyncParts(size);
	}

	void SyncParts(int n){
		// After n is clamped to 0..18, the first n segments turn green and the rest red;
		// SyncParts(5) shows five green and thirteen red.
		n = Mathf.Clamp(n,0,this.array_parts.Length);

		for(int i=0;i < n;i++){
			this.uisprites_parts[i].sprite2D = this.spr_green;
		}
		for(int i=n;i < this.array_parts.Length;i++){
			this.uisprites_parts[i].sprite2D = this.spr_red;
		}

	}
	void RedParts(int index){
		this.uisprites_parts[index].sprite2D = this.spr_red;
	}
	
	void SetHide(bool state){
		this.obj_body.SetActive(!state);
	}

	public void Refresh(float time){
		this.SetTime(time);
	}

	public void StartCountDown(float time){
		PlayerStatusAilementMaster.CountDownTiming timing = PlayerStatusAilementMaster.CountDownTiming.SOLITAIRE_PLAY_START;
		
		// Clears the back-count flag left over from a previous round.
		this.isBackCountEnd = false;

		SetTimerWindow_Lower();
		PlayAnimator_TimeOpen();

		// Status ailments lose a turn for the solitaire play start timing, and their countdown
		// actions run, before the clock starts.
		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ReduceTurn(timing);
		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ExecAction_CountDown();

		this.isCountDown = true;
		this.isWaitForStartCountDown = false;
		this.SetTime(time);
		// Started by name so that StopCountDown can stop it by the same name.
		this.StartCoroutine("CountDown");
	}

	void UpdateMeter(){
		// When the whole-second part of time will change during this frame, the meter is resynced:
		// at 5.01 with a 0.02 frame, the next value is 4.99, the floors 5 and 4 differ, and
		// SyncParts(5) runs.
		float old_add = 0;
		float time = this.time + old_add;
		float time_next = Mathf.Max(0,time-Time.deltaTime);
		
		if(Mathf.FloorToInt(time) != Mathf.FloorToInt(time_next)){
			this.SyncParts(Mathf.FloorToInt(this.time));
		}
	}
	
	private bool m_IsPlaySe;

	IEnumerator CountDown(){
		// Marks that the attack start sound has not played yet in this run.
		this.m_IsPlaySe = false;
		this.cnt_effect = 0;

		int cnt_playSE = 0;

		while(this.time > 0){
			if(this.isFreese){
				yield return null;
			}
			else {
				if(this.time < 0)break;

				float timeNext = this.time - Time.deltaTime;
				
				// The red-on animation fires once, on the first frame with 3.1 seconds or less
				// left.
				if(time <= 3.1f && this.cnt_effect < 1){
					PlayAnimator_TimeRedON();
					cnt_effect++;
				}
				
				// The tick threshold drops by one after each play (below 3, then below 2, then
				// below 1), so there are at most three ticks while time stays positive.
				if(time < 3 - cnt_playSE && time > 0){
					cnt_playSE ++;
					
					SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se,SingletonMonoBehaviour<EffectController>.Instance.soundList.timerCountDown);
				}
				
				
				// デバッグ設定で時間無制限になっているかどうか
				if( !SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isInfiniteTime )
				{
					// タイマーストップフラグがたっているかどうか
					if( SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial &&
						SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTimerStopped )
					{
						// タイマー更新しない.
					}
					else
					{
						// timeNext may be negative; the loop then ends and time is reset to 0
						// below.
						SetTime(timeNext);
					}
				}
				// Leaving the play phase with time still left stops this coroutine at its next
				// yield, so the time-up steps after the loop do not run.
				if(
					this.time > 0 &&
					SingletonMonoBehaviour<InGameManager>.Instance.NowPhase != InGameManager.E_PHASE.PLAY
				){
					this.StopCountDown();
				}
				yield return null;
			}
		}
		// Clamps any overshoot to exactly 0 before BackCountDown lowers it further.
		this.time = 0;
		this.StartCoroutine(this.BackCountDown());

		this.m_IsPlaySe = true;
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se,SingletonMonoBehaviour<InGameCardManager>.Instance.m_AttackStartSound);
		SingletonMonoBehaviour<InGameManager>.Instance.AppearFinishObject();
		
		this.isCountDown = false;
		this.SetHide(true);
		// While the body is hidden, the digits are set back to the full play time, rounded down.
		this.SetNumber(Mathf.FloorToInt(SingletonMonoBehaviour<InGameCardManager>.Instance.GAME_PLAY_TIME));
	}

	IEnumerator BackCountDown(){
		
		// Runs until time drops below -0.25, writing the field directly, so the digits do not
		// change.
		while(GetRawTime() >= 0){
			this.time -= Time.deltaTime;
			yield return null;
		}
		// The flag is set half a second before the card manager ends field card collection.
		this.BackCountEnd();
		//停止
		yield return new WaitForSeconds(0.5f);
		//endcard
		SingletonMonoBehaviour<InGameCardManager>.Instance.EndFieldCardGet();
	}
	
	//カウントダウンを止めます
	public void StopCountDown(bool hide = true){
		isCountDown = false;
		// Stops only the coroutine that StartCountDown started by name; BackCountDown and any
		// animation coroutines keep running.
		base.StopCoroutine("CountDown");
		this.SetHide(hide);
	}

	//======================================================================
	
	[ContextMenu("Spread")]
	[System.Obsolete("この関数はデバッグ用です",true)]
	private void S(){
		// Marked obsolete as an error, so calls from code fail to compile and only the context
		// menu can run these; the Time.time check skips starting a coroutine before any play time
		// has passed.
		if(Time.time>0)StartCoroutine(Spread());
	}
	[ContextMenu("Warn")]
	[System.Obsolete("この関数はデバッグ用です",true)]
	private void C(){
		if(Time.time>0)StartCoroutine(Anim(this.curve_warning,this.scale_time_warning,1));
	}
	
	[CustomName("時間切れカーブ",false),SerializeField]
	AnimationCurve curve_timeup;
	[CustomName("拡縮カーブ",false),SerializeField]
	AnimationCurve curve_warning;

	[CustomName("時間切れカーブ(透明度)",false),SerializeField]
	AnimationCurve curve_alpha;
	[CustomName("赤エフェクトカーブ",false),SerializeField]
	AnimationCurve curve_redEffect;
	IEnumerator Spread(){
		Vector3 scale_default = this.label_time.gameObject.transform.localScale;

		float t=0;
		// Ends 0.3 seconds before the last key of curve_timeup.
		while (t < (this.curve_timeup[this.curve_timeup.length-1].time - 0.3f)) 
		{
			t += Time.deltaTime;
			// The curve adds growth on top of the default scale: a value of 0 keeps the size and
			// 0.5 makes the label 1.5 times larger.
			float val = this.curve_timeup.Evaluate(t)+1;
			this.label_time.gameObject.transform.localScale = scale_default * val;
			 
			//アルファ
			float alpha = this.curve_alpha.Evaluate(t);
			this.label_time.color = new Color(1f,1f,1f,alpha);
			 
			yield return null;
		}

		
		this.label_time.gameObject.transform.localScale = scale_default;
		this.label_time.enabled = false;
	}
	
	IEnumerator Anim(AnimationCurve curve,float scale_time=1,float time=1){
		Vector3 scale_default = this.label_time.gameObject.transform.localScale;
		
		float t = 0;
		while (t < time) {
            if(isFreese){
                yield return null;
            }else{
			    // Curve time advances at scale_time times real time and pauses in menu mode; the
			    // label's scale is restored once time is reached.
			    t += Time.deltaTime*scale_time;
			    float val = curve.Evaluate(t);
			    this.label_time.gameObject.transform.localScale = scale_default * val;
			    yield return null;
            }
		}
		
		this.label_time.gameObject.transform.localScale = scale_default;
	}

	IEnumerator PlayRedEffect(){
		float t=0;

		// The loop bound is the remaining-time field, read again on every pass.
		while (t < time) {
			if(isFreese){
				yield return null;
			}else{
				t += Time.deltaTime;
                float val = this.curve_redEffect.Evaluate(t);
				uiSprite_redeffect.color = new Color(1,1,1,val);
				yield return null;
			}
		}
		
	}

}
