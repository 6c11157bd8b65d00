/*
 * Drives the unit-mix effect: it enables the Animator, sets its Skip and Rare parameters, plays
 * the effect sounds and reports back through two callbacks. AnimEnd plays the frame object's
 * legacy animation and starts a coroutine that calls the end callback once that animation stops.
 * CharaChange calls the chara-change callback. SetAnimSucses stores the success grade, which sets
 * the Rare value and picks the sound SoundSuccess plays. m_AnimLoop marks that the effect has
 * reached its end or skipped state.
 */
using UnityEngine;
using System;
using System.Collections;
using CybeVex;

public class SubMenu_Mix_AnimMonitoring : MonoBehaviour
{
    [SerializeField]
    GameObject m_UnitFlame;

    [SerializeField]
    Animator m_Animator;
   
    [SerializeField]
    SoundData _SoundIconLoop;
    [SerializeField]
    SoundData _SoundGemIn;
    [SerializeField]
    SoundData _SoundSuccess;
    [SerializeField]
    SoundData _Sound_S_Success;

    SubMenu_DECK2_UnitMix1_Effect.SUCCES M_succes;

    /// <summary>
    /// Both callbacks default to empty actions, so invoking them before a setter runs does nothing.
    /// </summary>
    System.Action _DelEndFunc = new System.Action( () => { return; } );
    System.Action _CharaChangFunc = new System.Action( () => { return; } );
    bool m_AnimLoop;

    public bool IsAnimPlaying()
    {
        // Treats an enabled Animator as playing; AnimStart is what enables it.
        bool _isPlaying = true;
        return m_Animator.enabled == _isPlaying;
    }

    public bool IsAnimLooping()
    {
        bool _isLoop = true;
        return m_AnimLoop == _isLoop;
    }

    public void AnimStart()
    {
        m_Animator.enabled = true;
        // Resets Skip and the loop flag left by a previous skip or end.
        m_Animator.SetBool( "Skip", false );
        m_AnimLoop = false;
    }

    //------------------------------------------------
    // スキップ処理
    //------------------------------------------------
    public void AnimSkip( System.Action del = null )
    {
        // The skip takes effect inside the fade-out callback, so the Skip parameter, the loop flag
        // and del all change before the 0.5-second fade back in starts.
        SingletonMonoBehaviour<MainMenu>.Instance.FadeOut_White( 0.5f, () =>
        {
            m_Animator.SetBool( "Skip", true );
            m_AnimLoop = true;
            if( del != null )
                del();

            SingletonMonoBehaviour<MainMenu>.Instance.FadeIn_White( 0.5f );
        } );
    }

    //------------------------------------------------
    // アニメが終わった時に呼ばれるFunc
    //------------------------------------------------
    public void AnimEnd()
    {
        base.gameObject.SetActive( true );
        // The frame animation starts before the coroutine so that AnimEndDetection has something
        // to watch.
        m_UnitFlame.animation.Play();
        m_AnimLoop = true;
        UnityEngine.Debug.Log( "****************************************************************AnimEnd" );
        StartCoroutine( AnimEndDetection() );
    }

    //------------------------------------------------
    // アニメの成功エフェクトバージョン
    //------------------------------------------------
    public void SetAnimSucses(SubMenu_DECK2_UnitMix1_Effect.SUCCES _succes)
    {
        switch (_succes)
        {
            case SubMenu_DECK2_UnitMix1_Effect.SUCCES.NORMAL:
                // NORMAL, GOOD and SUPPER map to Rare 0, 1 and 2; any other value leaves Rare
                // unchanged but is still stored.
                m_Animator.SetInteger("Rare", 0);
                break;
            case SubMenu_DECK2_UnitMix1_Effect.SUCCES.GOOD:
                m_Animator.SetInteger("Rare", 1);
                break;
            case SubMenu_DECK2_UnitMix1_Effect.SUCCES.SUPPER:
                m_Animator.SetInteger("Rare", 2);
                break;
        }

        M_succes = _succes;
    }

    //------------------------------------------------
    // キャラが変わる瞬間を通知する
    //------------------------------------------------
    public void SetCharaChangeFunction( System.Action _func )
    {
        _CharaChangFunc = _func;
    }
    //------------------------------------------------
    // CharaChange
    //------------------------------------------------
    public void CharaChange()
    {
        UnityEngine.Debug.Log( "CharaChange" );

        _CharaChangFunc();
    }


    //*****************************************************************
    //　合成エフェクトサウンド用
    //*****************************************************************
    public void SoundIconLoop()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.Play( SoundPlayerType.Se, _SoundIconLoop );
    }
    public void SoundGemIn()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.Play( SoundPlayerType.Se, _SoundGemIn );
    }
    public void SoundSuccess() 
    {
        switch (M_succes)
        {
            // NORMAL and GOOD share one success sound and SUPPER has its own; any other grade
            // plays nothing.
            case SubMenu_DECK2_UnitMix1_Effect.SUCCES.NORMAL:
            case SubMenu_DECK2_UnitMix1_Effect.SUCCES.GOOD:
                SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Se, _SoundSuccess);
                break;
            case SubMenu_DECK2_UnitMix1_Effect.SUCCES.SUPPER:
                SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Se, _Sound_S_Success);
                break;
        }
    }

    //------------------------------------------------
    // アニメが終了したら指定のデリゲートを呼び出すよ
    //------------------------------------------------
    public void SetAnimEndFunction( System.Action _func )
    {
        _DelEndFunc = _func;
    }

    public IEnumerator AnimEndDetection()
    {
        while( true )
        {
            // Waits a frame before the first check, then polls once per frame and fires the end
            // callback once when the animation stops, ending the coroutine.
            yield return null;
            if( AnimationUtil.IsPlaying( m_UnitFlame.animation ) == false )
            {
                _DelEndFunc();
                yield break;
            }
        }
    }
}
