/*
 * Records the requested URL and title, marks the view as open and logs them. forceClose only
 * clears IsOpen and leaves the last URL and title stored.
 */
using UnityEngine;

/// <summary>
/// アプリ内Webビュー
/// この端末にWebビューは無いので、開くページを記録してログに出す
/// </summary>
public class WebViewManager : SingletonMonoBehaviour<WebViewManager>
{
	private string m_Url;
	private string m_Title;

	public bool IsOpen { get; private set; }

	public void openURL(string url, string title)
	{
		m_Url = url;
		m_Title = title;
		IsOpen = true;
		LHDebug.Log("WebView: " + m_Title + " " + m_Url);
	}

	public void forceClose()
	{
		IsOpen = false;
	}
}
