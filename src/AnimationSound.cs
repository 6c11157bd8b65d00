/*
 * Plays the given sound data through the singleton SoundManager as an Se.
 */
using UnityEngine;

using CybeVex;

public class AnimationSound : MonoBehaviour {
	public void PlaySe(SoundData data) {
		SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Se, data);
	}
}
