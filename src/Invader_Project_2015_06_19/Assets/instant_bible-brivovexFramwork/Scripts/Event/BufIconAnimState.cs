/*
 * Switches a buff icon's animation by firing the IconTrigger trigger and setting the IconState
 * integer on its Animator.
 */
using UnityEngine;

public class BufIconAnimState : MonoBehaviour {
    private Animator m_BufAnim;
    private int m_InTriggerId;
    private int m_InIntId;

    private void Awake() {
        m_BufAnim = GetComponent<Animator>();

        // Hashes the parameter names once so later calls avoid string lookups.
        m_InTriggerId = Animator.StringToHash ("IconTrigger");
        m_InIntId     = Animator.StringToHash ("IconState");
    }

    private void Start() {
    }

    // ステートを変更
    public void AnimChange( int state ) {
        // Does nothing when the object has no Animator.
        if( m_BufAnim == null ){
            return;
        }

        m_BufAnim.SetTrigger( m_InTriggerId );
        m_BufAnim.SetInteger( m_InIntId, state );
    }
}
