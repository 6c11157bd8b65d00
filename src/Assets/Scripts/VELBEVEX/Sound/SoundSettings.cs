/*
 * Holds the sound configuration asset that SoundManager loads from Resources under the name
 * SoundSettings. It has one SoundPlayerData per player type, plus volumes and fade curves for
 * normal and boss battle BGM. SoundPlayerData also carries runtime state: SoundManager fills its
 * channels array and tracks an overwrite player's current sound in CurSound.
 */
using UnityEngine;

namespace CybeVex
{
    public class SoundSettings : ScriptableObject
    {
        public SoundPlayerData[] playerDatas;

        [Header("通常バトルBGM設定")]
        public BattleBGMFadeSetting fadeSetting_bgmNormal;
        [Header("ボスバトルBGM設定")]
        public BattleBGMFadeSetting fadeSetting_bgmLast;
    }
    /// <summary>
    /// Every default curve spans time 0 to 1, so each fade lasts one second unless its last key is
    /// moved; the normal-track solitaire and attack curves default to a flat 1.
    /// </summary>
    [System.Serializable]
    public class BattleBGMFadeSetting
    {
        [Range(0.0f, 1.0f)]
        [Header("表BGM 音量")]
        public float volume_SoundNormal = 1.0f;
        [Range(0.0f, 1.0f)]
        [Header("裏BGM 音量")]
        public float volume_SoundBack = 1.0f;
        [Header("BGM開始時　音量変化")]
        public AnimationCurve curveSound_BgmStart = AnimationCurve.Linear(0, 0, 1, 1);
        [Header("BGM終了時　音量変化")]
        public AnimationCurve curveSound_BgmEnd = AnimationCurve.Linear(0, 1, 1, 0);
        [Header("ソリティア開始時　音量変化")]
        public AnimationCurve curveSoundNormal_FadeIn = AnimationCurve.Linear(0, 1, 1, 1);
        public AnimationCurve curveSoundBack_FadeOut = AnimationCurve.Linear(0, 1, 1, 0);
        [Header("攻撃開始時 音量変化")]
        public AnimationCurve curveSoundNormal_FadeOut = AnimationCurve.Linear(0, 1, 1, 1);
        public AnimationCurve curveSoundBack_FadeIn = AnimationCurve.Linear(0, 0, 1, 1);

    }

    [System.Serializable]
    public class SoundPlayerData
    {
        public SoundPlayerType type;
        public ChannelData[] channels;
        /// <summary>
        /// Number of AudioSources SoundManager creates for this player. For overwrite players, Play
        /// without a channel id only ever uses channel 0.
        /// </summary>
        public int channelNum;
        public bool isOverwrite;
        public float volume = 1.0f;
        public float pitch = 1.0f;

        /// <summary>
        /// Set only for overwrite players; SoundManager clears it through Init when that player's
        /// sound stops.
        /// </summary>
        public SoundData CurSound { get; private set; }

        public void Init()
        {
            CurSound = null;
        }

        public void SetSound(SoundData sound)
        {
            this.CurSound = sound;
        }
    }
}
