/*
 * Provides coroutine helpers for a delayed call and for playing a clip to its end. It also
 * converts between screen pixels and world space through Camera.main, and passes the position back
 * unchanged when there is no main camera.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 汎用の補助処理
/// </summary>
public static class Helper
{
	/// <summary>
	/// 指定秒（ゲーム時間）待ってから処理を呼ぶ
	/// </summary>
	public static IEnumerator WaitAction(float time, Action action)
	{
		yield return new WaitForSeconds(time);
		if (action != null)
			action();
	}

	/// <summary>
	/// delay秒待ってからクリップを再生し、終わるまで待つ
	/// </summary>
	public static IEnumerator PlayAnimation(GameObject target, AnimationClip clip, float delay = 0f)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);
		if (target == null || clip == null)
			yield break;
		Animation anim = target.GetComponent<Animation>();
		if (anim == null)
			anim = target.AddComponent<Animation>();
		// The clip is added under its own name only when the Animation lacks it, so repeated calls
		// reuse the existing clip.
		if (anim[clip.name] == null)
			anim.AddClip(clip, clip.name);
		anim.Stop();
		anim.Play(clip.name);
		// The null check on anim ends the wait if the object is destroyed during playback.
		while (anim != null && anim.IsPlaying(clip.name))
			yield return null;
	}

	/// <summary>
	/// 端末のピクセル座標からゲーム（ワールド）座標へ
	/// </summary>
	public static Vector2 GameToScreenPoint(Vector2 position)
	{
		Camera cam = Camera.main;
		return cam != null ? (Vector2)cam.ScreenToWorldPoint(position) : position;
	}

	/// <summary>
	/// ゲーム（ワールド）座標から端末のピクセル座標へ
	/// </summary>
	public static Vector2 ScreenToGamePoint(Vector2 position)
	{
		Camera cam = Camera.main;
		return cam != null ? (Vector2)cam.WorldToScreenPoint(position) : position;
	}

	public static Vector3 ScreenToGamePoint(Vector3 position)
	{
		Camera cam = Camera.main;
		// The z that WorldToScreenPoint returns, the distance from the camera, is kept here.
		return cam != null ? cam.WorldToScreenPoint(position) : position;
	}
}
