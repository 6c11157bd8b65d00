/*
 * Property attribute holding a SoundData reference, a volume and a fold-out flag; Init resets the
 * fold-out and keeps the earlier sound when given null.
 */
using UnityEngine;


/// <summary>
/// SoundVolume属性によって設定したサウンドのボリュームを取得する
/// </summary>
public class SoundVolumeAttribute : PropertyAttribute
{
	public bool foldOut = false;

	public CybeVex.SoundData sound;
	public float volume = 1.0f;
	public void Init(CybeVex.SoundData sound)
	{
		foldOut = false;
		if (sound == null)
		{
			return;
		}
		this.sound = sound;
	}
}
