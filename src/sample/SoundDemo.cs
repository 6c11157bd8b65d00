/*
 * Plays the assigned SoundData through the scene's SoundManager as SoundPlayerType.Bgm when the
 * object starts.
 */
using CybeVex;
using UnityEngine;

public class SoundDemo : MonoBehaviour
{
		public SoundData soundData;

		void Start() {
				SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Bgm, soundData);
		}

		private void FinishAnimation() {
				Debug.Log("FinishAnimation");
		}
}
