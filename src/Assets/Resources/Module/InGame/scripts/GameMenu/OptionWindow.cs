/*
 * Drives the options window that toggles BGM and sound effects. On Start and on each Open, the
 * saved enable flags are read from the shared system data. The two option buttons are then set to
 * match without animation, and the sound players are muted or unmuted to agree. Each tap on BGM or
 * SE flips its flag, mutes or unmutes the matching players, saves the new flag and animates the
 * button. Back plays the close clip and returns the game menu to its menu state.
 */
using UnityEngine;

//CybeVexの名前空間記載
using CybeVex;

public class OptionWindow : MonoBehaviour
{
		//アニメーション
		public AnimationClip m_OpenWindow;	//開く時
		public AnimationClip m_CloseWindow;	//閉じる時

		//ボタン関連
		public SpriteButton m_BgmButton;	//BGMボタン
		public SpriteButton m_SeButton;		//SEボタン
		public SpriteButton m_BackButton;	//戻るボタン

		//GameMenuスクリプト
		public GameMenu m_GameMenu;


		//ボタン状態管理
		public enum BUTTONSTATE
		{
				BUTTON_NONE,
				BUTTON_BGM,
				BUTTON_SE,
				BUTTON_BACK,
		}

		//BGMとSEの設定
		private bool m_BgmOpt;
		private bool m_SeOpt;

		void Awake ()
		{
		}

		// Use this for initialization
		void Start ()
		{
				//初期化
				ButtonInit ();
		}

		//ボタン初化設定
		private void ButtonInit ()
		{
				m_BgmOpt = SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.m_BgmEnable;
				m_SeOpt = SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.m_SeEnable;

				m_BgmButton.GetComponent<OptionButtonFont> ().Init (m_BgmOpt);
				m_SeButton.GetComponent<OptionButtonFont> ().Init (m_SeOpt);


				if (m_BgmOpt == false) {
						SetBgmMute (true);
				} else {
						SetBgmMute (false);
				}

				if (m_SeOpt == false) {
						SetSeMute (true);
				} else {
						SetSeMute (false);
				}
		}

		//OptionWindowを開く時
		public void Open ()
		{
				// Re-reading the saved flags here keeps the buttons and the mute state in step
				// with any change made since Start.
				ButtonInit ();

				animation.Stop ();
				animation.clip = m_OpenWindow;
				animation.Play ();
		}

		//OptionWindowを閉じる時
		public void Close ()
		{
				//アニメーション再生
				animation.Stop ();
				animation.clip = m_CloseWindow;
				animation.Play ();

				//メニューをメニュー画面に戻し、メニュー画面に出した後のアニメーション再生
				m_GameMenu.SetSceneState (GameMenu.SCENESTATE.STATE_MENU);

				m_GameMenu.ButtonFadeIn ();
		}




		//イベント状態管理
		private void OnEnable ()
		{
				//BGMボタン
				m_BgmButton.tapEvent += OnBgmTap;
				//SEボタン
				m_SeButton.tapEvent += OnSeTap;
				//戻るボタン
				m_BackButton.tapEvent += OnBackTap;
		}

		/// <summary>
		/// Removing each handler that OnEnable added keeps a window that is disabled and re-enabled
		/// from running a handler twice per tap.
		/// </summary>
		private void OnDisable ()
		{
				//BGMボタン
				m_BgmButton.tapEvent -= OnBgmTap;
				//SEボタン
				m_SeButton.tapEvent -= OnSeTap;
				//戻るボタン
				m_BackButton.tapEvent -= OnBackTap;
		}

		private void OnBgmTap ()
		{
				setButtonState (BUTTONSTATE.BUTTON_BGM);
		}

		private void OnSeTap ()
		{
				setButtonState (BUTTONSTATE.BUTTON_SE);
		}

		private void OnBackTap ()
		{
				setButtonState (BUTTONSTATE.BUTTON_BACK);
		}



		//ボタン状態変更
		private void setButtonState (BUTTONSTATE state)
		{
				switch (state) {
				//BGMボタンを押したとき
				case BUTTONSTATE.BUTTON_BGM:
						// Flips the flag: a stored false unmutes BGM, becomes true and is saved as
						// true, and the button animation then runs with the new value.
						if (m_BgmOpt == false) {

								SetBgmMute (false);
								m_BgmOpt = true;

								//セーブデータに保存
								SingletonMonoBehaviour<CommonDataManager>.Instance.SetBgmEnable (m_BgmOpt);
						} else {

								SetBgmMute (true);
								m_BgmOpt = false;

								//セーブデータに保存
								SingletonMonoBehaviour<CommonDataManager>.Instance.SetBgmEnable (m_BgmOpt);	
						}

						//ボタンを変化させる
						m_BgmButton.GetComponentInChildren<OptionButtonFont> ().ChangeButton (m_BgmOpt);

						break;


				//SEボタンを押した時
				case BUTTONSTATE.BUTTON_SE:
						if (m_SeOpt == false) {
								SetSeMute (false);
								m_SeOpt = true;

								//セーブデータに保存
								SingletonMonoBehaviour<CommonDataManager>.Instance.SetSeEnable (m_SeOpt);
						} else {
								// The SE toggle also mutes Voice and Jingle, because SetSeMute
								// covers all three of those players.
								SetSeMute (true);
								m_SeOpt = false;

								//セーブデータに保存
								SingletonMonoBehaviour<CommonDataManager>.Instance.SetSeEnable (m_SeOpt);	
						}
		
						//ボタンを変化させる
						m_SeButton.GetComponentInChildren<OptionButtonFont> ().ChangeButton (m_SeOpt);
	
						break;


				//戻るボタンを押した時は
				case BUTTONSTATE.BUTTON_BACK:
						Close ();
						break;

				default:
						break;
				}	
		}
	
		//管理用
		public void SetSoundMute (bool mute)
		{
				SoundManager.Instance.MutePlayer (SoundPlayerType.Bgm, mute);
				SoundManager.Instance.MutePlayer (SoundPlayerType.Se, mute);
				SoundManager.Instance.MutePlayer (SoundPlayerType.Voice, mute);
				SoundManager.Instance.MutePlayer (SoundPlayerType.Jingle, mute);
		}

		//BGM用
		public void SetBgmMute (bool mute)
		{
				SoundManager.Instance.MutePlayer (SoundPlayerType.Bgm, mute);
		}

		//SE用
		public void SetSeMute (bool mute)
		{
				SoundManager.Instance.MutePlayer (SoundPlayerType.Se, mute);
				SoundManager.Instance.MutePlayer (SoundPlayerType.Voice, mute);
				SoundManager.Instance.MutePlayer (SoundPlayerType.Jingle, mute);
		}
}
