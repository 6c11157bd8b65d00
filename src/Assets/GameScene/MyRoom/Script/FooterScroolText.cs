/*
 * Loops one announcement label across a panel. It slides the label left from the panel's right
 * side at m_1stSpeed until it nears the left side, pauses, slides it fully off at m_2ndSpeed,
 * pauses, and jumps it back. Start measures the panel and derives the start and stop positions.
 * The Reset overloads accept an enum tag, a master-table index or raw text, and all of them end in
 * CoroutineRestart. CoroutineRestart repositions the label, swaps the text and restarts the
 * coroutine by name.
 */
using UnityEngine;
using System.Collections;

public class FooterScroolText : SingletonMonoBehaviour<FooterScroolText> {
	[SerializeField]
	private float m_1stSpeed = 1;       // 移動速度

	[SerializeField]
	private float m_2ndSpeed = 0.1f;
	[SerializeField]
	private float m_StopMargin = 16;	// 移動終了タイミングをずらす
	public float m_waitSecond = 1.5f;
	private Vector2 m_scrollSize;
	[SerializeField]
	private GameObject m_infoLabel;
	[SerializeField]
	private string m_info;
	
	private Vector3 m_labelStartPosition;
	private int m_textLength;
	/// <summary>
	/// Left boundary for the first slide; always the negative of the start x, so the label stops
	/// symmetrically on the other side.
	/// </summary>
	private float m_chande_x;
	private string m_LastText;

	public enum TEXT_TAG
	{
		_00_PLAY_MODE,
		_01_GIFT,
		_02_SOLO_AREA,
		_03_SOLO_STAGE,
		_04_SOLO_EVENT,
		_05_SOLO_EVENT_STAGE,
		_06_HELPER_SELECT,
		_07_STARTING_CONFI,
		_08_PARTY_TOP,
		_09_DECK_EDIT,
		_10_DECK_EDIT_UNIT,
		_11_MIX_BASE,
		_12_MIX_TOP,
		_13_MIX_MAT,
		_14_EVOL_UNIT,
		_15_EVOL_TOP,
		_16_UNIT_LIST,
		_17_UNIT_SALE,
		_18_MULTI_UNIT_SELECT,
		_19_MULTI_UNIT_EDIT,
		_20_UNIT_ZUKAN,
		_21_SHOP_TOP,
		_22_GATHA_RARE,
		_23_GATHA_NORMAL,
		_24_CURRENCY_PURCHASE,
		_25_UNIT_FRAME_EXTENSION,
		_26_ATAMINA_RECOVERY,
		_27_FRIEND_TOP,
		_28_FOLLOW_LIST,
		_29_FOLLOWERS_LIST,
		_30_PLAYRE_SEARCH,
		_31_OPTION_TOP,
		_32_SERIAL_CODE_INPUT,
		_33_FRIEND_INVITES,
		_34_SETTING,
		_35_HELP,
		_36_PLAYER_INFO,
		_37_NAME_CHANGE,
		_38_PURCHASE_SITUATION,
		_39_SUPPORT_TOP,
		_40_TERMINAL_TAKEOVER_TOP,
		_41_ISSUE_TAKEOVER_ID,
		_42_DATA_TAKE_OVER,
		_43_MULTI_EVENT,
		_44_MULTI_STAGE,
		_45_MULTI_ROOM_MAKE,
		_46_,
		_47_,
		_48_,
		_49_,
		_50_,
	}
	private void Awake() {
	}

	private void Start() {

		// スクロール領域のサイズを取得
		m_scrollSize = gameObject.GetComponentInParent<UIPanel>().GetViewSize();

		// 文字スタート位置を取得(ウィンドウの外に移動させる)
		m_labelStartPosition = m_infoLabel.transform.localPosition;
		// Start x is half the view width. For example, a 640-wide view gives 320, so m_chande_x is
		// -320 and, with the default margin of 16, the first slide stops once x is no longer above
		// -304.
		m_labelStartPosition.x = m_scrollSize.x / 2 ;
		m_textLength = m_infoLabel.GetComponent<UIWidget>().width;
		m_chande_x = -m_labelStartPosition.x;

	}

	private void OnEnable() {

		// Unity stops coroutines when the object is disabled, so re-enabling restarts the scroll
		// with the last text. On first activation this runs before Start, while m_LastText is
		// still null.
		CoroutineRestart(m_LastText);
	}
	public void Reset(TEXT_TAG _TAG)
	{
		// The enum's numeric value is used directly as the announce master index.
		Reset((int)_TAG);
	}
	public void Reset(int text_id)
	{
		AnnounceTextMaster a_master = DataLoader.GetMasterData<AnnounceTextMaster>();
		// text_id indexes param directly; an id outside the table throws.
		Reset(a_master.param[text_id].AnnounceText);
	}
	public void Reset(string text)
	{
		// Repeating the current text leaves the running scroll untouched instead of snapping it
		// back to the start.
		if (m_LastText == text)
		{
			return;
		}

		CoroutineRestart(text);
	}

	private void CoroutineRestart(string text)
	{
		m_infoLabel.transform.localPosition = m_labelStartPosition;
		m_LastText = text;
		// Stopping by name only affects coroutines started by name, which is why StartCoroutine
		// also uses the string form.
		StopCoroutine("TextScrool");
		m_infoLabel.GetComponent<UILabel>().text = text;
		// Width is re-read after the text changes, because the off-screen bound of the second
		// slide depends on it.
		m_textLength = m_infoLabel.GetComponent<UIWidget>().width;
		StartCoroutine("TextScrool");
	}

	// スクロール用に再生されるコルーチン
	private IEnumerator TextScrool() {

        // 左に移動しながら文字を表示させる
		m_infoLabel.transform.localPosition = m_labelStartPosition;
		// Runs until stopped by CoroutineRestart or by disabling the object.
		while(true){
			yield return null;
			while (m_infoLabel.transform.localPosition.x > m_chande_x + m_StopMargin) {

			    // Moves left by speed times frame time, so speed is in units per second.
			    m_infoLabel.transform.Translate(-m_1stSpeed * Time.deltaTime, 0, 0);
			    yield return null;
			}

			// ちょこっと待機
			yield return new WaitForSeconds(m_waitSecond);
			// Re-read before the exit slide so that a text change made since the restart is
			// measured.
			m_textLength = m_infoLabel.GetComponent<UIWidget>().width;

			// 左へ移動しながら文字掻き消す
			while (m_infoLabel.transform.localPosition.x > -(m_textLength + m_scrollSize.x / 2)){
				m_infoLabel.transform.Translate(-m_2ndSpeed * Time.deltaTime, 0, 0);
				yield return null;
			}
			// ちょこっと待機
			yield return new WaitForSeconds(m_waitSecond);
			// 文字初期位置に戻す
			m_infoLabel.transform.localPosition = m_labelStartPosition;
		}
	}
}
