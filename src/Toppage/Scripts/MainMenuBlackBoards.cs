/*
 * Holds the full-screen, header and footer overlay objects. It publishes itself through a static
 * property and hides all three when it starts, and other code toggles each one separately.
 */
using UnityEngine;


public class MainMenuBlackBoards : MonoBehaviour
{
	public GameObject m_BlackBoard_Screen;//フルスクリーンのフィールド
	public GameObject m_BlackBoard_Header;//ヘッダーのフィールド
	public GameObject m_BlackBoard_Footer;//フッターのフィールド

	/// <summary>
	/// Set in Start, so it stays null until this component has started.
	/// </summary>
	public static MainMenuBlackBoards Instance { get; private set; }

	void Init()
	{
		Instance = this;
		SetActive_BalckBoard_Footer(false);
		SetActive_BalckBoard_Header(false);
		SetActive_BalckBoard_Screen(false);
	}
	// Use this for initialization
	void Start()
	{
		Init();
	}

	public void SetActive_BalckBoard_Screen(bool state)
	{
		this.m_BlackBoard_Screen.SetActive(state);
	}
	public void SetActive_BalckBoard_Header(bool state)
	{
		this.m_BlackBoard_Header.SetActive(state);
	}
	public void SetActive_BalckBoard_Footer(bool state)
	{
		this.m_BlackBoard_Footer.SetActive(state);
	}
}
