using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Slots 0 and 1 are the left and right walkers, and slot 2 is the idle character. Both lists need
/// at least three entries.
/// </summary>
public class WalkChara : MonoBehaviour 
{
    [SerializeField]
	private List<GameObject> m_Chara;

	[SerializeField]
	private List<Animator> m_WalkAnim;
	
	// Use this for initialization
	void Awake () 
	{

	}
	
	void Start () 
	{
		
	}

	/// <summary>
	/// Init.
	/// </summary>
	public void Init(bool isLeft)
	{
    	// キャラのアニメーションストップ
	    stopWalkAnim(isLeft);	
		
	}

	/// <summary>
	/// Plays the walk animation.
	/// </summary>
	public void playWalkAnim( bool isLeft )
	{
		// Init stops both walkers and starts idle. The chosen walker is then enabled and the idle
		// paused and hidden again.
		Init(isLeft);
		
		if( isLeft )
		{
		    // キャラとアニメーションを設定
		    m_Chara[0].SetActive(true);
	        m_WalkAnim[0].speed = 1.0f;
	        m_WalkAnim[0].Play(0);
		}
		else
		{
            m_Chara[1].SetActive(true);
		    m_WalkAnim[1].speed = 1.0f;
            m_WalkAnim[1].Play(0);
		}
		
		m_WalkAnim[2].speed = 0.0f;
		m_Chara[2].SetActive(false);
	}

	/// <summary>
	/// Stops the walk animation.
	/// </summary>
	public void stopWalkAnim( bool isLeft )
	{
        // アニメーションストップ
        m_WalkAnim[0].speed = 0.0f;
		m_WalkAnim[1].speed = 0.0f;
			
		// キャラ消して
		m_Chara[0].SetActive(false);
		m_Chara[1].SetActive(false);
		
		// 待機アニメーション開始
		m_Chara[2].SetActive(true);
		m_WalkAnim[2].speed = 1.0f;
		m_WalkAnim[2].Play(0);
	}
}
