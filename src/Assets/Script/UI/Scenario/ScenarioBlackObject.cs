/*
 * Shows a full-screen black backdrop with one line of scenario text. SetParam parses the text's
 * inline control codes into NGUI color tags, sounds and shakes. Update then fades the text in and
 * later out. TouchNext moves the text from shown to fading out, and BlackEnd fades the backdrop
 * away, calls the caller's action and lets Update finish in STATE_END. BlackFadeInOnly and
 * BlackFadeOutOnly fade just the backdrop, in black or white, and track progress in a separate
 * FadeOnlyState.
 */
using UnityEngine;

public class ScenarioBlackObject : MonoBehaviour
{

    /// <summary>
    /// Fetched from this same GameObject in Awake, so the TweenAlpha calls on this.gameObject fade
    /// this sprite.
    /// </summary>
    protected UI2DSprite m_Black;
    public  UILabel      m_Text;

    /// <summary>
    /// Stored in m_ColorFlag alongside m_Color as the color currently opened in the text.
    /// </summary>
    private const int COLOR_RED_NUMBER   = 1;
    private const int COLOR_BLUE_NUMBER  = 2;
    private const int COLOR_DEFAULT_NUMBER = 0;

    /// <summary>
    /// NGUI color tags appended into m_Text.text; COLOR_END pops back to the previous color.
    /// </summary>
    private const string COLOR_DEFAULT_START   = "[FFFFFF]";
    private const string COLOR_RED_START       = "[FF0000]";
    private const string COLOR_BLUE_START      = "[0000FF]";
    private const string COLOR_END             = "[-]";

    /// <summary>
    /// Normal order is FADE_IN, FADE_IN_WAIT, FADE_IN_AFTERWAIT, FADE_OUT, FADE_OUT_WAIT,
    /// FADE_OUT_AFTERWAIT, ENDREQUEST, END. The *_WAIT to *_AFTERWAIT steps happen in tween
    /// callbacks, not in Update.
    /// </summary>
    public enum BLACK_STATE{
        STATE_NONE,
        STATE_FADE_IN,
        STATE_FADE_IN_WAIT,
        STATE_FADE_IN_AFTERWAIT,
        STATE_FADE_OUT,
        STATE_FADE_OUT_WAIT,
        STATE_FADE_OUT_AFTERWAIT,
        STATE_ENDREQUEST,
        STATE_END,
    };

    public enum BLACKFADEONLY_STATE{
        STATE_NONE,
        STATE_FADE_IN,
        STATE_FADE_IN_WAIT,
        STATE_FADE_OUT,
        STATE_FADE_OUT_WAIT
    };
    
    //現在のStateをここに記録
    private BLACK_STATE m_State;
    public BLACK_STATE State{
        get{ return m_State; }
    }

    //チャットの各文字が入る
    private char[]     m_TextChar;

    /// <summary>
    /// Read cursor into m_TextChar, shared by AllDisp and every command handler; each handler
    /// advances it past the characters it consumed.
    /// </summary>
    private int m_charCount;
    
    //currentdataが反映される
    private ScenarioMaster.Param m_Param;

    private BLACKFADEONLY_STATE m_FadeOnlyState;
    public BLACKFADEONLY_STATE FadeOnlyState
    {
        get{ return m_FadeOnlyState; }
    }
    
    private int     m_ColorFlag;
    private string  m_Color;
    private ScenarioManager m_Manager;

    /// <summary>
    /// Starts with the text and backdrop fully transparent and the object inactive; Init later
    /// makes the backdrop opaque black.
    /// </summary>
    void Awake()
    {
        m_Black = this.gameObject.GetComponent<UI2DSprite>();
        m_Text.color = new Color(1f,1f,1f,0f);
        m_Black.color = new Color(0f,0f,0f,0f);
        this.gameObject.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
        // Only the FADE_IN, FADE_OUT and ENDREQUEST cases act; the other states wait for a tween
        // callback, TouchNext or BlackEnd.
        switch(m_State){
            case BLACK_STATE.STATE_FADE_IN:
                if(m_Text.gameObject.GetComponent<TweenAlpha>() == null){
                    // Fades the label's alpha to 1 over one second.
                    TweenAlpha.Begin(this.m_Text.gameObject,1f,1f);
                    // EventDelegate.Set replaces earlier onFinished handlers, so a reused tween
                    // does not also fire an old callback.
                    EventDelegate.Set(this.m_Text.gameObject.GetComponent<TweenAlpha>().onFinished,()=>{
                        m_State = BLACK_STATE.STATE_FADE_IN_AFTERWAIT;
                    });
                    
                }else{
                    TweenAlpha.Begin(this.m_Text.gameObject,1f,1f);
                    EventDelegate.Set(this.m_Text.gameObject.GetComponent<TweenAlpha>().onFinished,()=>{
                        m_State = BLACK_STATE.STATE_FADE_IN_AFTERWAIT;
                    });
                }
                // Set right after the tween starts; the onFinished callback runs later and moves
                // the state on to AFTERWAIT.
                m_State = BLACK_STATE.STATE_FADE_IN_WAIT;
                break;
            case BLACK_STATE.STATE_FADE_IN_WAIT:
                break;
            case BLACK_STATE.STATE_FADE_IN_AFTERWAIT:
                //テキストが終わればここ
                break;
            case BLACK_STATE.STATE_FADE_OUT:
                //遷移前消える
                m_Text.gameObject.GetComponent<TweenAlpha>().PlayReverse();
                EventDelegate.Set(this.m_Text.gameObject.GetComponent<TweenAlpha>().onFinished,()=>{
                    m_State = BLACK_STATE.STATE_FADE_OUT_AFTERWAIT;
                });
                m_State = BLACK_STATE.STATE_FADE_OUT_WAIT;
                break;
            case BLACK_STATE.STATE_FADE_OUT_WAIT:
                break;
            case BLACK_STATE.STATE_FADE_OUT_AFTERWAIT:
                break;
            case BLACK_STATE.STATE_ENDREQUEST:
                //消えた後何かしたいやつが要求してきたら終わり
                m_State = BLACK_STATE.STATE_END;
                break;
            case BLACK_STATE.STATE_END:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Makes the backdrop opaque black and clears the text and cursor before any SetParam.
    /// </summary>
    public void Init()
    {
        m_Black.color = new Color(0f,0f,0f,1f);
        m_Text.text = string.Empty;
        m_State = BLACK_STATE.STATE_NONE;
        m_charCount = 0;
    }

    /// <summary>
    /// Resets the label to empty and transparent, then builds the whole line at once. The FADE_IN
    /// state then reveals the finished text with an alpha fade, not character by character.
    /// </summary>
    public void SetParam(ScenarioMaster.Param param)
    {
        m_Param = param;
        m_TextChar = null;
        m_Text.text = string.Empty;
        m_Text.color = new Color(1f,1f,1f,0f);
        m_charCount = 0;
        LHDebug.Log("SetParam Pos " + m_Param.position);
        m_TextChar = m_Param.text.ToCharArray();
        m_State = BLACK_STATE.STATE_FADE_IN;
        for(int i = 0; i < m_TextChar.Length; i++){
            LHDebug.Log("SetParam str " + m_TextChar[i]);
        }

        AllDisp();
    }

    /// <summary>
    /// Copies characters into the label and hands each '&gt;' sequence to TalkEvent. For
    /// "a&gt;Crb&gt;Cec" the label becomes "[FFFFFF]a[FF0000]b[-]c": each known command uses three
    /// characters ('&gt;', command letter, argument) and adds no visible text.
    /// </summary>
    private void AllDisp()
    {
        m_Text.text += COLOR_DEFAULT_START;
        int allCount = m_charCount;
        while(m_charCount < m_TextChar.Length){
            // A loop rather than an if, so several commands in a row such as ">Cr>Sa" are all run
            // before the next visible character.
            while(m_charCount < m_TextChar.Length && m_TextChar[m_charCount] == '>'){
                ///ここからのデータはテキスト制御命令
                m_charCount += 1;
                allCount += 1;
                TalkEvent(m_TextChar[m_charCount]);
            }
            // Handles a command that ends the text, where nothing visible is left to append.
            if(m_TextChar.Length <= m_charCount){
                LHDebug.Log("### m_TextChar.Length " + m_TextChar.Length + " m_charCount " + m_charCount);
                break;
            }
            m_Text.text += m_TextChar[m_charCount];
            m_charCount+=1;
            allCount+=1;
        }
    }

    /// <summary>
    /// Called with the cursor on the command letter. Each branch steps past the letter, then the
    /// handler steps past its argument letter.
    /// </summary>
    private void TalkEvent(char c)
    {
        if( c == 'C' ){ //C:色の変更
            m_charCount+=1;
            ColorChange(m_TextChar[m_charCount]);
        }else if(c == 'S'){//S:サウンド
            m_charCount+=1;
            SeCall(m_TextChar[m_charCount]);
        }else if(c == 'A'){//A:アクション
            m_charCount += 1;
            ActionPlay(m_TextChar[m_charCount]);
        }else{
            // An unknown command skips only its own letter, so any argument after it is shown as
            // text.
            m_charCount += 1;
        }
    }

    /// <summary>
    /// The 'r' and 'b' arguments open a color tag; 'e' closes it with COLOR_END. Any other argument
    /// is consumed with no effect.
    /// </summary>
    private void ColorChange(char c)
    {
        if( c == 'r' ) //赤
        {
            m_ColorFlag = COLOR_RED_NUMBER;
            m_Color = COLOR_RED_START;
            m_Text.text += m_Color;
            m_charCount+=1;
        }else if( c == 'b' ) //青
        {
            m_ColorFlag = COLOR_BLUE_NUMBER;
            m_Color = COLOR_BLUE_START;
            m_Text.text += m_Color;
            m_charCount+=1;
        }else if( c == 'e' ) //色終えるよ
        {
            m_ColorFlag = COLOR_DEFAULT_NUMBER;
            m_Text.text += COLOR_END;
            m_Color = string.Empty;
            m_charCount+=1;
        }else{ //未定義はとにかく進める
            m_charCount+=1;
        }
    }

    /// <summary>
    /// The 'a' argument passes false to ScenarioPlaySe and 'b' and 'c' pass true. The '!' argument
    /// stops sound, and any other argument is just skipped.
    /// </summary>
    private void SeCall(char c)
    {
        if( c == 'a' ){ //a決定音
            this.GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_1,false);
            m_charCount += 1;
        }
        else if( c == 'b' ){ //効果音1
            this.GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_2,true);
            m_charCount += 1;
        }
        else if( c == 'c' ){ //効果音2
            this.GetScenarioManager().ScenarioPlaySe(ScenarioManager.SE_INDEX.INDEX_3,true);
            m_charCount += 1;
        }
        else if( c == '!' ){ //停止
            this.GetScenarioManager().ScenarioStopSe();
            m_charCount += 1;
        }
        else{
            m_charCount+=1;
        }
    }

    /// <summary>
    /// Only 's' triggers the manager's shake; any other argument is consumed silently.
    /// </summary>
    private void ActionPlay(char c)
    {
        if(c == 's'){//シェイク
            this.GetScenarioManager().ScenarioShake();
            m_charCount+=1;
        }else{
        m_charCount+=1;
        }
    }

    /// <summary>
    /// Looks up the parent ScenarioManager on first use and caches it; this requires a
    /// ScenarioManager above this object.
    /// </summary>
    private ScenarioManager GetScenarioManager()
    {
        if( m_Manager == null ){
            m_Manager = GetComponentInParent<ScenarioManager>();
        }
        return m_Manager;
    }
    
    /// <summary>
    /// Touchs the next.
    /// </summary>
    public void TouchNext()
    {
        // Input matters only once the fade-in has finished. Touches during a fade or after the
        // fade-out are ignored.
        switch( m_State ){
            case BLACK_STATE.STATE_FADE_IN:
                break;
            case BLACK_STATE.STATE_FADE_IN_WAIT:
                break;
            case BLACK_STATE.STATE_FADE_IN_AFTERWAIT:
                //んじゃ消すぜ
                m_State = BLACK_STATE.STATE_FADE_OUT;
                break;
            case BLACK_STATE.STATE_FADE_OUT:
                break;
            case BLACK_STATE.STATE_FADE_OUT_WAIT:
                break;
            case BLACK_STATE.STATE_FADE_OUT_AFTERWAIT:
                //消え終わった後
                break;
            case BLACK_STATE.STATE_ENDREQUEST:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Blacks the end.
    /// </summary>
    public void BlackEnd(System.Action endEvent)
    {
        // Fades this object, and so the backdrop, to alpha 0 over one second. endEvent runs before
        // the state becomes ENDREQUEST, and Update then moves it to END on the next frame.
        if( this.GetComponent<TweenAlpha>() == null )
        {
            TweenAlpha.Begin(this.gameObject,1f,0f);
            EventDelegate.Set(this.gameObject.GetComponent<TweenAlpha>().onFinished,()=>{
                endEvent();
                m_State = BLACK_STATE.STATE_ENDREQUEST;
            });
        }else{
            // Re-enables an existing tween so it can run again.
            this.GetComponent<TweenAlpha>().enabled = true;       
            TweenAlpha.Begin(this.gameObject,1f,0f);
            EventDelegate.Set(this.gameObject.GetComponent<TweenAlpha>().onFinished,()=>{
                    endEvent();
                    m_State = BLACK_STATE.STATE_ENDREQUEST;
                    }
            );
        }
    }

    //黒だけ消す with White可能
    /// <summary>
    /// Blacks the fade out only.
    /// </summary>
    /// <param name="white">If set to <c>true</c> white.</param>
    public void BlackFadeOutOnly(bool white)
    {
        // Clears the text so only the backdrop is visible. The fade runs from the current alpha to
        // 0, and with white it starts from opaque white instead of the current color.
        m_TextChar = null;
        m_Text.text = string.Empty;
        m_FadeOnlyState = BLACKFADEONLY_STATE.STATE_FADE_OUT;
        if(white){
            m_Black.color = new Color(1f,1f,1f,1f);
        }
        TweenAlpha.Begin(this.gameObject, 1f, 0f);
        EventDelegate.Set(this.gameObject.GetComponent<TweenAlpha>().onFinished, ()=>{
            m_FadeOnlyState = BLACKFADEONLY_STATE.STATE_FADE_OUT_WAIT;
        });
    }

    //黒出てくる with　White可能
    /// <summary>
    /// Blacks the fade in only.
    /// </summary>
    /// <param name="white">If set to <c>true</c> white.</param>
    public void BlackFadeInOnly(bool white, float fadeTime = 1f)
    {
        // Sets the sprite's color alpha to 0 first so the fade runs from 0 up to fully visible
        // over fadeTime. Progress is shown in FadeOnlyState, and BLACK_STATE is left unchanged.
        m_TextChar = null;
        m_Text.text = string.Empty;
        m_FadeOnlyState = BLACKFADEONLY_STATE.STATE_FADE_IN;
        m_Black.color = new Color(0f,0f,0f,0f);
        if(white){
            m_Black.color = new Color(1f,1f,1f,0f);
        }
        TweenAlpha.Begin(this.gameObject, fadeTime, 1f);
        EventDelegate.Set(this.gameObject.GetComponent<TweenAlpha>().onFinished, ()=>{
            m_FadeOnlyState = BLACKFADEONLY_STATE.STATE_FADE_IN_WAIT;
        });
    }
}
