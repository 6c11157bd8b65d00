/*
 * Shows a toggle button's ON or OFF state by fading two text labels against each other and tinting
 * the button sprite. Init snaps the labels and the tint to a state with no animation. ChangeButton
 * instead plays an animation clip and two 0.2-second tweens that cross-fade the labels.
 */
using UnityEngine;

public class OptionButtonFont : MonoBehaviour
{
		//ボタンON OFF表示
		public TextMesh m_OnFont;
		public TextMesh m_OffFont;

		//アニメーション
		public AnimationClip m_ButtonOnAnim;
		public AnimationClip m_ButtonOffAnim;

		/// <summary>
		/// Starts in the ON look: the OFF label keeps its RGB with alpha 0, and the ON label keeps
		/// its RGB with alpha 1.
		/// </summary>
		void Awake ()
		{
				Color onFontColor = m_OffFont.color;
				Color offFontColor = m_OnFont.color;

				m_OffFont.color = new Color (onFontColor.r, onFontColor.g, onFontColor.b, 0);
				m_OnFont.color = new Color (offFontColor.r, offFontColor.g, offFontColor.b, 1f);
		}

		//OptionWindowのBGMとSEの初期化設定
		public void Init (bool enable)
		{

				Color onFontColor = m_OffFont.color;
				Color offFontColor = m_OnFont.color;

				if (enable == true) {
						m_OffFont.color = new Color (onFontColor.r, onFontColor.g, onFontColor.b, 0);
						m_OnFont.color = new Color (offFontColor.r, offFontColor.g, offFontColor.b, 1f);
						// Enabled buttons get a full white tint and disabled ones are dimmed to
						// half grey, on the SpriteRenderer of this same object.
						GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1);
				} else {
						m_OffFont.color = new Color (onFontColor.r, onFontColor.g, onFontColor.b, 1f);
						m_OnFont.color = new Color (offFontColor.r, offFontColor.g, offFontColor.b, 0);
						GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f);
				}
		}

		// Use this for initialization
		void Start ()
		{
		}

		//OptionButtonのボタン状態変更
		public void ChangeButton (bool mode_)
		{
				//引数はenable
				if (mode_ == true) {
						//ON
						animation.Stop ();
						animation.clip = m_ButtonOnAnim;
						animation.Play ();
						// The tweens write pure white and vary only alpha, so any label RGB kept
						// by Awake or Init is replaced once a toggle runs.
						TweenData onFade = new TweenData (gameObject, TweenType.EaseOutQuad, 0.2f, (float val) => {
								m_OnFont.color = new Color (1, 1, 1, val);
						});
						onFade.Play (null);
						TweenData offFade = new TweenData (gameObject, TweenType.EaseInQuad, 0.2f, (float val) => {
								m_OffFont.color = new Color (1, 1, 1, 1f - val);
						});
						offFade.Play (null);

				} else {
						//OFF
						animation.Stop ();
						animation.clip = m_ButtonOffAnim;
						animation.Play ();
						TweenData offFade = new TweenData (gameObject, TweenType.EaseOutQuad, 0.2f, (float val) => {
								m_OffFont.color = new Color (1, 1, 1, val);
						});
						offFade.Play (null);
						TweenData onFade = new TweenData (gameObject, TweenType.EaseInQuad, 0.2f, (float val) => {
								m_OnFont.color = new Color (1, 1, 1, 1f - val);
						});
						onFade.Play (null);
				}
		}
}
