/*
 * Plays a sound effect once, on the first frame after SetSkillNameAnimtion has supplied an
 * Animation that is playing; the clip is StandBySkillManager's m_CutinSkill, and m_IsPlay stops
 * any replay.
 */
using UnityEngine;

public class StandbySkillName : MonoBehaviour
{

		public SpriteRenderer name_;		//名前イメージ

		private bool m_IsPlay = false;					//アニメーション再生フラグ

		private Animation m_Anim;					//アニメーション

		// Update is called once per frame
		void Update ()
		{
				if (!m_IsPlay && m_Anim && m_Anim.isPlaying) {
						//アニメーション再生中の時
						SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play( CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<StandBySkillManager>.Instance.m_CutinSkill );
						m_IsPlay = true;
				}
		}

		public void SetSkillNameAnimtion(Animation anim){
				m_Anim = anim;
		}
}
