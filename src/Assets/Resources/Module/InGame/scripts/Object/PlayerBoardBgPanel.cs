/*
 * Controls a background panel's rise and drop through an Animator bool, and sets two sprite
 * colours. SetInPanel and SetOutPanel both hide the red overlay and turn the bool on or off.
 * SetRed makes this object's own sprite opaque white.
 */
using UnityEngine;

[RequireComponent (typeof(Animator))]//追加
[RequireComponent(typeof(Animation))]//animationを追加
public class PlayerBoardBgPanel : MonoBehaviour 
{
	

	private Animator	m_Animator;
	private int			m_InTriggerId;
	
	public SpriteRenderer m_Red;
	

	Animation	m_Animation;
	public AnimationClip		m_InAnim;
	public AnimationClip		m_OutAnim;
	
	SpriteRenderer		m_Normal;

	void Awake()
	{
		m_Animator	= GetComponent<Animator>();
		// The hash is cached once so that each SetBool call avoids a string lookup.
		m_InTriggerId		= Animator.StringToHash ("InFlag");
		
		// アニメーションコンポーネントを取得
		m_Animation = GetComponent<Animation>();
		m_Normal = GetComponent<SpriteRenderer>();
	}

	// Use this for initialization
	void Start () 
	{
		
	}
//--------------------------------
//パネル下からズドン関数
//--------------------------------
	
	//パネルが下からズドンと上がる時
	public void SetInPanel()
	{
		Debug.Log("#### SetInPanel");
		
		// 16.5の月曜日には下からズドンしないので
		m_Red.color = new Color(1,1,1,0);
		
		m_Animator.SetBool(m_InTriggerId,true);
	}
	
	//パネルが下からズドンと下がる時
	public void SetOutPanel()
	{
		Debug.Log("#### SetOutPanel");

		// アニメーション再生
	m_Animator.SetBool(m_InTriggerId,false);
		// 16.5の月曜日には下からズドンしないので
		m_Red.color = new Color(1,1,1,0);
	}
	
//--------------------------------
//パネルは普通から赤にする関数
//--------------------------------
	public void SetRed()
	{
		Debug.Log("#### SetRed");
		m_Normal.color = new Color(1,1,1,1);
	}
}
