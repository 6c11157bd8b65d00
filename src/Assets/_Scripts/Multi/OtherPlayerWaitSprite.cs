using UnityEngine;

/// <summary>
/// マルチプレイ　他プレイヤー待ち表示
/// </summary>
public class OtherPlayerWaitSprite : MonoBehaviour
{
	public GameObject m_Message;		// 表示オブジェクト
	public UI2DSprite m_TextSprite;		// 文言スプライト

	void Awake()
	{
		m_Message.SetActive(false);
	}

	/// <summary>
	/// 文言スプライトを切り替える
	/// </summary>
	public void TextSpriteChange(string spriteName)
	{
		m_TextSprite.nextSprite = ResourceManager.LoadSprite(spriteName);
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void OnDisp()
	{
		m_Message.SetActive(true);
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void OffDisp()
	{
		m_Message.SetActive(false);
	}
}
