/*
 * Defines a sound asset with its clip, fade times, repeat flag and pitch, plus a ChannelData
 * record that pairs an AudioSource with the sound it plays. The playing volume is the product of
 * the serialized localVolume and a temporary multiplier that is not saved with the asset.
 */
using UnityEngine;

namespace CybeVex {
	/// <summary>
	/// 1つ分の音データ
	/// </summary>
	[System.Serializable]
	public class SoundData : ScriptableObject {
		//音データ
		public AudioClip clip;

		public float fadeInTime;//音が大きくなるテンポ（秒）
		public float fadeOutTime;//音が小さくなるテンポ(秒)

		//リピートするかどうか
		public bool isRepeat;

		//ローカルの音量 VolumeManagerクラスが設定する
		[SerializeField]
		float localVolume = 1;

		//音のピッチ（早さ）
		public float localPitch = 1;

		//VolumeManagerクラスが設定する一時的な音量
		//ローカルの音量に足し込まれた上で、設定される
		[System.NonSerialized]
		float _volume_temporary = 1;

		public bool IsFadeIn {
			get { return fadeInTime > 0; }
		}
		public bool IsFadeOut {
			get { return fadeOutTime > 0; }
		}

		/// <summary>
		/// 最初の音量からローカルの音量を足し込んでセットして返す
		/// </summary>
		/// <returns>設定する音量</returns>
		public float GetVolume() {
			// Example: a localVolume of 0.8 with a temporary value of 0.5 gives 0.4.
			return localVolume * _volume_temporary;
		}

		/// <summary>
		/// 一時的な音量設定
		/// </summary>
		public float volume_temporary {
			set { _volume_temporary = value; }
			private get { return _volume_temporary; }
		}

	}
	
	public class ChannelData {
		public AudioSource src;
		public SoundData soundData;
		public float finalVolume;
		public bool isEnabled = false;
		
		public ChannelData(AudioSource src) {
			this.src = src;
		}
	}
}
