/*
 * Shows a skill name cutin with a player number badge and destroys its own GameObject once the
 * animation ends. After Init, Update waits until the animation has been seen playing, then
 * destroys the object when it stops. Ids 1 to 4 select m_PlayerNumSprites[id - 1], and an id of 0
 * or less keeps the default badge.
 */
using UnityEngine;

public class SkillNameCutin : MonoBehaviour {

	public Animation		m_SkillNameAnim;
	public TextMesh			m_SkillName;
	public SpriteRenderer		m_PlayerNum;
	public Sprite[]			m_PlayerNumSprites = new Sprite[4];

	int						m_PlayerId = 0;
	bool					m_Init = false;
	bool					m_IsPlaying = false;

	void Awake ()
	{
		if(m_SkillNameAnim == null)
		{
			Destroy(this);
			return;
		}

		// A clip set to play automatically counts as already started, so its end is detected at
		// once.
		m_IsPlaying = m_SkillNameAnim.playAutomatically;

	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_Init)
		{
			if(m_SkillNameAnim == null)
			{
				Destroy(this);
				return;
			}

			//アニメーションが少しでも再生されたら、アニメーションの再生終了を監視開始
			if(!m_IsPlaying)
			{
				m_IsPlaying = m_SkillNameAnim.isPlaying;
			}

			//アニメーションが再生が完了したら
			if(m_IsPlaying && !m_SkillNameAnim.isPlaying)
			{
				//アニメーションのオブジェクト削除
				Destroy(this.gameObject);
			}
		}
	}

	public void Init(string skillName,int id)
	{
		m_PlayerId	= id;
		//プレイヤーIDが0より大きいなら
		if(m_PlayerId > 0)
		{
			//スプライトを設定する
			m_PlayerNum.sprite = m_PlayerNumSprites[m_PlayerId - 1];
		}
		m_SkillName.text = skillName;

		m_Init = true;
		
	}
}
