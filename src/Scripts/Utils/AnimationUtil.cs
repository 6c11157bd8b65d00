/*
 * Plays a named clip, or the default clip, either forward from its start or backward from its end.
 * It does this by setting the clip state's speed and time before calling Play.
 */
using UnityEngine;

/// <summary>
/// Animationの再生補助
/// </summary>
public static class AnimationUtil
{
	/// <summary>
	/// 頭から順再生（clipを省くと今のクリップ）
	/// </summary>
	public static void NormalOrderPlay(Animation anim, string clip = null)
	{
		string name = clip ?? anim.clip.name;
		anim[name].speed = 1f;
		anim[name].time = 0f;
		anim.Play(name);
	}

	/// <summary>
	/// 終わりから逆再生（clipを省くと今のクリップ）
	/// </summary>
	public static void ReversePlay(Animation anim, string clip = null)
	{
		string name = clip ?? anim.clip.name;
		anim[name].speed = -1f;
		// Starting at the clip's length with speed -1 makes the clip run back toward time 0.
		anim[name].time = anim[name].length;
		anim.Play(name);
	}

	public static bool IsPlaying(Animation anim)
	{
		return anim.isPlaying;
	}
}
