/*
 * Draws a fullscreen fade by tweening the alpha of one sprite. The four public methods only choose
 * black or white and the direction: "out" goes from alpha 0 to 1 and hides the screen, "in" goes
 * from 1 to 0. Both colors share the same sprite, so only its RGB differs. Fade builds a linear
 * TweenData on this object that writes the alpha on each update and calls endEvent, if one was
 * given, when the tween ends.
 */
using UnityEngine;

/// <summary>
/// シーンをまたいで残る全画面フェード（黒・白）
/// タイトルのTitleTransitionManagerと同じく、板の色をTweenDataで変える
/// </summary>
public class TransitionManager : SingletonMonoBehaviour<TransitionManager>
{
	[SerializeField]
	private UISprite m_BlackBoard;

	public void FadeOut(float time, System.Action endEvent = null)
	{
		Fade(Color.black, 0f, 1f, time, endEvent);
	}

	public void FadeIn(float time, System.Action endEvent = null)
	{
		Fade(Color.black, 1f, 0f, time, endEvent);
	}

	public void FadeWhiteOut(float time, System.Action endEvent = null)
	{
		Fade(Color.white, 0f, 1f, time, endEvent);
	}

	public void FadeWhiteIn(float time, System.Action endEvent = null)
	{
		Fade(Color.white, 1f, 0f, time, endEvent);
	}

	/// <summary>
	/// 板の不透明度をfromからtoへtime秒で変える（0秒ならすぐ）
	/// </summary>
	private void Fade(Color color, float from, float to, float time, System.Action endEvent)
	{
		var data = new TweenData(this.gameObject, TweenType.LinearIn, time, from, to, (float val) =>
		{
			// Alpha comes from the tween and RGB from the chosen color, so a white fade recolors
			// the same sprite.
			m_BlackBoard.color = new Color(color.r, color.g, color.b, val);
		});
		data.Play((TweenData d) =>
		{
			if(endEvent != null) endEvent();
		});
	}
}
