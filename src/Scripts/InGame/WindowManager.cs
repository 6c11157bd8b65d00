/*
 * Confirmation dialog for battle. Open clears the previous answer, shows the buttons for the
 * chosen mode, sets the text and plays the open clip. A tap on any shown button records which one
 * was pressed and plays the close clip. Callers poll retButtonState for the answer; no callback is
 * sent.
 */
using UnityEngine;

/// <summary>
/// バトル中の確認ウィンドウ（はい／いいえ、戻る、ボタン無し）
/// FriendWindowと同じ作り
/// </summary>
public class WindowManager : SingletonMonoBehaviour<WindowManager>
{
	public TextMesh textMesh; // 表示テキスト
	public AnimationClip openWindow; // 開クリップ
	public AnimationClip closeWindow; // 閉クリップ

	public SpriteButton yesButton;
	public SpriteButton noButton;
	public SpriteButton backButton;

	private BUTTONSTATE buttonState = BUTTONSTATE.BUTTON_NONE;

	public enum BUTTOMODE
	{
		BUTTONMODE_NONE = 0,
		BUTTONMODE_YESNO,
		BUTTONMODE_BACK,
	}

	public enum BUTTONSTATE
	{
		BUTTON_NONE = 0,
		BUTTON_YES,
		BUTTON_NO,
		BUTTON_BACK,
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void Open(string text, BUTTOMODE mode = BUTTOMODE.BUTTONMODE_NONE)
	{
		// Resetting the state here keeps the answer from an earlier window from being read as the
		// answer to this one.
		buttonState = BUTTONSTATE.BUTTON_NONE;
		yesButton.gameObject.SetActive(mode == BUTTOMODE.BUTTONMODE_YESNO);
		noButton.gameObject.SetActive(mode == BUTTOMODE.BUTTONMODE_YESNO);
		backButton.gameObject.SetActive(mode == BUTTOMODE.BUTTONMODE_BACK);
		textMesh.text = text;
		Play(openWindow);
	}

	/// <summary>
	/// 閉める
	/// </summary>
	public void Close()
	{
		Play(closeWindow);
	}

	/// <summary>
	/// The current animation is stopped before the clip is swapped, so calling Close while the
	/// window is still opening switches to the close clip at once. If there is no Animation
	/// component or no clip, nothing happens.
	/// </summary>
	private void Play(AnimationClip clip)
	{
		Animation anim = GetComponent<Animation>();
		if (anim == null || clip == null)
			return;
		anim.Stop();
		anim.clip = clip;
		anim.Play();
	}

	/// <summary>
	/// Handlers are added in OnEnable and removed in OnDisable, so each one stays attached only
	/// once however often the object is turned on and off.
	/// </summary>
	void OnEnable()
	{
		yesButton.tapEvent += OnTapYes;
		noButton.tapEvent += OnTapNo;
		backButton.tapEvent += OnTapBack;
	}

	void OnDisable()
	{
		yesButton.tapEvent -= OnTapYes;
		noButton.tapEvent -= OnTapNo;
		backButton.tapEvent -= OnTapBack;
	}

	private void OnTapYes()
	{
		setButtonState(BUTTONSTATE.BUTTON_YES);
	}

	private void OnTapNo()
	{
		setButtonState(BUTTONSTATE.BUTTON_NO);
	}

	private void OnTapBack()
	{
		setButtonState(BUTTONSTATE.BUTTON_BACK);
	}

	private void setButtonState(BUTTONSTATE state)
	{
		buttonState = state;
		Close();
	}

	/// <summary>
	/// 押されたボタン（押されるまでBUTTON_NONE）
	/// </summary>
	public BUTTONSTATE retButtonState()
	{
		return buttonState;
	}
}
