/*
 * Holds two Animators assigned in the Inspector and exposes them through read-only properties;
 * Awake and Start are empty.
 */
using UnityEngine;

public class MapFlyingItem : MonoBehaviour {

    [SerializeField] Animator m_Anim1;
    /// <summary>進行方向によって見た目が変化する場合に使う</summary>
    [SerializeField] Animator m_Anim2;
	// Use this for initialization
	void Awake () {
	}
	
    public Animator FlyingAnimator1 { get { return m_Anim1; } }
    public Animator FlyingAnimator2 { get { return m_Anim2; } }

	void Start () {
	}
}
