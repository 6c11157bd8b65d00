/*
 * Shows a friend dialog with a message, an optional friend icon with name and rank, and a yes/no
 * or back button set. Open resets the result, shows the chosen buttons and plays the open clip. A
 * tap plays the decision sound, stores the result and plays the close clip. Callers read the
 * result through retButtonState, which stays BUTTON_NONE until a button is tapped after the latest
 * Open.
 */
using UnityEngine;
public class FriendWindow : MonoBehaviour
{
    public TextMesh textMesh; // 表示テキスト
    public AnimationClip openWindow; // 開クリップ
    public AnimationClip closeWindow; // 閉クリップ

    public SpriteButton yesButton;
    public SpriteButton noButton;
    public SpriteButton backButton;

    /// <summary>
    /// Result returned by retButtonState; reset by each Open.
    /// </summary>
    private BUTTONSTATE buttonState = BUTTONSTATE.BUTTON_NONE;

    /// <summary>
    /// Set by Open only for the modes that show buttons.
    /// </summary>
    private BUTTOMODE mode = BUTTOMODE.BUTTONMODE_NONE;

    public FriendIconObject Icon;

    public TextMesh friendName;
    public TextMesh friendLv;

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

    public DeckData DeckDataComp { get; private set; }

    void Start()
    {

    }

    /// <summary>
    /// 開く
    /// </summary>
    public void Open(string text, bool icon_, BUTTOMODE mode_ = BUTTOMODE.BUTTONMODE_NONE)
    {
        // All buttons start hidden, so BUTTONMODE_NONE gives a dialog with no buttons.
        yesButton.gameObject.SetActive(false);
        noButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);

        DeckDataComp = SingletonMonoBehaviour<DeckData>.Instance;

        // Friend data is read on every Open but used only when icon_ is true.
        CardData card = SingletonMonoBehaviour<InGameManager>.Instance.CardMan.GetFriendCardData();
        CommonDataManager.cls_FriendData FriendData = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData;
        int LV = FriendData.FriendLV();
        string FriName = FriendData.FriendName();
        // For example, level 12 gives ランク 12.
        string FriLV = string.Format("ランク {0}", LV);

        buttonState = BUTTONSTATE.BUTTON_NONE;
        mode = BUTTOMODE.BUTTONMODE_NONE;

        if (icon_)
        {
            Icon.gameObject.SetActive(true);

            Icon.SetParam(card.CharaParam);
            friendName.text = FriName;
            friendLv.text = FriLV;
        }
        else
        {
            Icon.gameObject.SetActive(false);
        }

        switch (mode_)
        {
            case BUTTOMODE.BUTTONMODE_YESNO:
                yesButton.gameObject.SetActive(true);
                noButton.gameObject.SetActive(true);
                mode = mode_;
                break;

            case BUTTOMODE.BUTTONMODE_BACK:
                backButton.gameObject.SetActive(true);
                mode = mode_;
                break;

            default:

                break;
        }

        textMesh.text = text;

        // Stopping first lets the open clip replace a close clip that is still playing.
        animation.Stop();
        animation.clip = openWindow;
        animation.Play();
    }

    /// <summary>
    /// 閉める
    /// </summary>
    public void Close()
    {
        animation.Stop();
        animation.clip = closeWindow;
        animation.Play();
        switch (mode)
        {
            case BUTTOMODE.BUTTONMODE_YESNO:

                break;

            case BUTTOMODE.BUTTONMODE_BACK:
                break;

            default:

                break;
        }
    }

    /// <summary>
    /// Handlers are attached on enable and detached in OnDisable, so taps reach this window only
    /// while it is active and no handler is added twice.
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

    /// <summary>
    /// Every tap plays the decision sound and closes the window; an unknown state leaves the result
    /// unchanged but still closes.
    /// </summary>
    private void setButtonState(BUTTONSTATE state)
    {
        SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();

        switch (state)
        {
            case BUTTONSTATE.BUTTON_YES:
                buttonState = state;
                break;

            case BUTTONSTATE.BUTTON_NO:
                buttonState = state;
                break;

            case BUTTONSTATE.BUTTON_BACK:
                buttonState = state;
                break;

            default:
                break;
        }
        Close();
    }

    /// <summary>
    /// Polled by the caller; BUTTON_NONE means no answer yet.
    /// </summary>
    public BUTTONSTATE retButtonState()
    {
        return buttonState;
    }
}
