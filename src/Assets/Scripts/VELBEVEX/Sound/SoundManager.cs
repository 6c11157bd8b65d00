/*
 * Plays and fades audio by category. SoundPlayerType selects a SoundPlayerData from the
 * SoundSettings asset, and each player owns fixed channels, each wrapping its own AudioSource on
 * this GameObject. Play either replaces an overwrite player's single current sound or picks the
 * first idle channel, then PlayChannelData sets up and starts the source. A channel's volume is
 * its SoundData's GetVolume() times the player volume, and the fade coroutines rewrite it every
 * frame along that product. ChannelData.isEnabled is the flag Stop clears to end running fades.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace CybeVex
{
    /// <summary>
    /// Player categories configured in SoundSettings. Methods index PlayerDatas by these values, so
    /// a type with no entry in the asset throws KeyNotFoundException.
    /// </summary>
    public enum SoundPlayerType
    {
        Bgm,
		TutSE,
		TouchSE,
        SlotStop,
		FirstStop,
		DealBase,
		Deal,
		BackFace,
		Put,
		Card,
		Drop,

		MiniCardStart,
		MiniCardSingle,
		MiniCardSame,
		MiniCardStraight,
		MiniCardStation,
		MiniCardSkip,
		MiniCardJack,
		MiniCardReverce,
		MiniCardSequence,
		MiniCardCounter,

		WheelStop,
		Foot,
		Miss,
		Charge,
		Attack,
		MagicStart,
		MagicOk,

		HpDamaged,
		Dead,

		ExpUp,

		WheelUp,
		HpUp,
		BossJudge,

		BattleStartTel,
		BattleStart,
		BattleStartCard,
		BattleStartMess,

		BattleWin,
		BattleWinSing,
		BattleWinCard,
		BattleWinMess,

		LevelUp,
		LevelCount,

		GameOver,

		Jingle,
		Se,
		Voice
    }
    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        private SoundSettings playerSettings;
		private SoundData		curBgm;

		private Dictionary<SoundPlayerType, SoundPlayerData> PlayerDatas { get; set; }

        void Awake()
        {
            // Without a SoundSettings asset in a Resources folder, the component removes itself
            // and leaves PlayerDatas null.
            playerSettings = Resources.Load<SoundSettings>("SoundSettings");
            if (playerSettings == null)
            {
                Destroy(this);
                return;
            }

            PlayerDatas = new Dictionary<SoundPlayerType, SoundPlayerData>();
            foreach (SoundPlayerData sData in playerSettings.playerDatas)
            {
                // A repeated type is logged and skipped, so only its first entry gets channels.
                if (PlayerDatas.ContainsKey(sData.type))
                {
                    LHDebug.Log(string.Format("ContainsSoundPlayerType: {0}", sData.type.ToString()));
                    continue;
                }
                sData.Init();
                PlayerDatas.Add(sData.type, sData);
                // Channels are rebuilt from channelNum at runtime, replacing whatever the
                // serialized array held; one AudioSource is added per channel.
                sData.channels = new ChannelData[sData.channelNum];
                for (int i = 0; i < sData.channelNum; ++i)
                {
                    sData.channels[i] = new ChannelData(gameObject.AddComponent<AudioSource>());
                }
            }

            if (PluginTest.IsPlayingMusic())
            {
                MutePlayer(SoundPlayerType.Bgm, true);
                MutePlayer(SoundPlayerType.Jingle,true);
            }
        }

        /// <summary>
        /// Mutes or unmutes every channel of the player. A muted source keeps playing, so sound
        /// resumes in place when unmuted.
        /// </summary>
        public void MutePlayer(SoundPlayerType player, bool isMute)
        {
            foreach (ChannelData channel in PlayerDatas[player].channels)
            {
                channel.src.mute = isMute;
            }
        }
        /// <summary>
        /// Channels with SoundData assigned are updated at once; others pick up the new player
        /// volume the next time PlayChannelData computes finalVolume. A running fade-in keeps using
        /// the finalVolume captured at play time.
        /// </summary>
        public void VolumePlayer(SoundPlayerType player, float volume)
        {
            PlayerDatas[player].volume = volume;

            foreach (ChannelData channel in PlayerDatas[player].channels)
            {
                if (channel.soundData != null)
                {
                    channel.src.volume = channel.soundData.GetVolume() * PlayerDatas[player].volume;
                }
            }
        }
        /// <summary>
        /// Tweens the player volume linearly from its current value to target_vol over time,
        /// applying each tweened value through VolumePlayer.
        /// </summary>
        public void VolumeFadePlayer(SoundPlayerType player, float target_vol, float time)
        {
            float vol_start = PlayerDatas[player].volume;

            TweenData tween = new TweenData(
                gameObject,
                TweenType.LinearIn,
                time,
                vol_start,
                target_vol,
                (float val) =>
                {
                    VolumePlayer(player, val);
                }
            );

            tween.Play();
        }
        /// <summary>
        /// Adjusts one channel by setting volume_temporary on its SoundData, which the next
        /// PlayChannelData resets to 1. Channels playing the same SoundData object share the value.
        /// </summary>
        public void VolumeChannel(SoundPlayerType player, float volume, int channelId)
        {
            ChannelData channel = PlayerDatas[player].channels[channelId];
            channel.soundData.volume_temporary = volume;

            channel.src.volume = channel.soundData.GetVolume() * PlayerDatas[player].volume;
        }
		public int Play(SoundPlayerType player, SoundData data)
        {
            // A null sound only logs a warning and returns 0 without touching any channel.
            if (data == null)
            {
                LHDebug.LogWarning("***********************************************************************************");
                LHDebug.LogWarning("\tSoundData is null");
                LHDebug.LogWarning("***********************************************************************************");
                return 0;
            }
			LHDebug.Log ("sound name=" + data.name);

            // Ends as -1 when nothing starts: an overwrite player already holding this sound, or a
            // non-overwrite player whose channels are all playing. With three channels where only
            // channel 0 is playing, the sound goes to channel 1.
            int index = -1;
            //Playerデータの上書き ・もしくは 空いているChannelに入れる
            if (PlayerDatas[player].isOverwrite)
            {
                // Overwrite players always use channel 0 and skip a repeat request for their
                // current sound, so playing the same sound again does not restart it.
                if (PlayerDatas[player].CurSound != data)
                {
                    PlayerDatas[player].SetSound(data);
                    index = 0;
                }
            }
            else
            {
                for (int i = 0; i < PlayerDatas[player].channelNum; ++i)
                {
                    if (PlayerDatas[player].channels[i].src.isPlaying == false)
                    {
                        index = i;
                        break;
                    }
                }
            }

            if (index>=0)
            {
                PlayerDatas[player].channels[index].soundData = data;

                PlayChannelData(PlayerDatas[player], index);
            }
            return index;
        }
        /// <summary>
        /// Forces the given channel, restarting it even if busy, and leaves an overwrite player's
        /// CurSound unchanged.
        /// </summary>
        public int Play(SoundPlayerType player, SoundData data, int channelID)
        {
            PlayerDatas[player].channels[channelID].soundData = data;
            PlayChannelData(PlayerDatas[player], channelID);
            return channelID;
        }

        public void Stop(SoundPlayerType player)
        {
            for (int i = 0; i < PlayerDatas[player].channels.Length; ++i)
            {
                Stop(player, i);
            }
        }

        /// <summary>
        /// Does nothing for an idle channel. Clearing isEnabled ends any FadeInSound or FadeSound
        /// loop on the channel. Sounds flagged IsFadeOut fade before stopping; others stop at once,
        /// and an overwrite player clears CurSound so the same sound can play again.
        /// </summary>
        public void Stop(SoundPlayerType player, int channelId)
        {
            ChannelData curChannel = PlayerDatas[player].channels[channelId];

            if (curChannel.src.isPlaying)
            {
                curChannel.isEnabled = false;
                if (curChannel.soundData.IsFadeOut)
                {
                    StartCoroutine(FadeOutSound(curChannel, player));
                }
                else
                {
                    curChannel.src.Stop();
                    if (PlayerDatas[player].isOverwrite)
                    {
                        PlayerDatas[player].Init();
                    }
                }
            }
        }

        /// <summary>
        /// volume_temporary is reset to 1 before finalVolume is computed, discarding any
        /// per-channel change from an earlier play. Pitch is the sound's localPitch times the
        /// player pitch, e.g. 1.2 * 0.5 = 0.6.
        /// </summary>
        private void PlayChannelData(SoundPlayerData playerData, int index , float pan = 0)
        {
            ChannelData curChannel = playerData.channels[index];
            curChannel.src.clip = curChannel.soundData.clip;
            curChannel.soundData.volume_temporary = 1.0f;
            curChannel.finalVolume = curChannel.soundData.GetVolume() * playerData.volume;
            curChannel.src.pitch = curChannel.soundData.localPitch * playerData.pitch;
            curChannel.src.loop = curChannel.soundData.isRepeat;
            curChannel.src.pan = pan;


            // StartCoroutine runs the fade up to its first yield immediately, so the volume is
            // already 0 when Play starts the source below.
            if (curChannel.soundData.IsFadeIn)
            {
                StartCoroutine(FadeInSound(curChannel));
            }
            else
            {
                curChannel.src.volume = curChannel.finalVolume;
            }

            curChannel.src.Play();
        }
        private IEnumerator FadeInSound(ChannelData channel)
        {
            channel.src.volume = 0.0f;
            float fadeInTime = channel.soundData.fadeInTime;
            float time = 0;
            channel.isEnabled = true;
            // Ramps linearly from 0 to finalVolume: with fadeInTime 2 and finalVolume 0.8, half a
            // second in gives 0.8 * 0.25 = 0.2. If Stop clears isEnabled, the loop ends and the
            // volume is set to finalVolume.
            while (channel.isEnabled && time < fadeInTime)
            {
                channel.src.volume = channel.finalVolume * (time / fadeInTime);
                yield return 0;
                time += Time.deltaTime;
            }
            channel.src.volume = channel.finalVolume;
        }
        /// <summary>
        /// Ramps from the volume at the moment of stopping down to zero. If the channel gets
        /// another SoundData meanwhile, the fade quits without stopping, so the new sound keeps
        /// playing. Otherwise the source stops and an overwrite player clears CurSound.
        /// </summary>
        private IEnumerator FadeOutSound(ChannelData channel, SoundPlayerType player)
        {
            float curVolume = channel.src.volume;
            SoundData fadingData = channel.soundData;
            float fadeOutTime = channel.soundData.fadeOutTime;
            float time = 0;
            while (channel.soundData == fadingData && time < fadeOutTime)
            {
                channel.src.volume = curVolume * (1.0f - time / fadeOutTime);
                yield return 0;
                time += Time.deltaTime;
            }
            if (channel.soundData != fadingData)
            {
                yield break;
            }
            channel.src.volume = 0.0f;
            channel.src.Stop();
            if (PlayerDatas[player].isOverwrite)
            {
                PlayerDatas[player].Init();
            }
        }

        /// <summary>
        /// Returns an enumerator, so nothing happens until a caller starts it as a coroutine. After
        /// waitTime, it moves volume_temporary linearly from the current GetVolume() to
        /// volume_final over fadeTime. A Stop ends the loop early, but the final value is still
        /// applied.
        /// </summary>
        public IEnumerator FadeSound(SoundPlayerType playerData, int channelId, float waitTime,float fadeTime, float volume_final)
        {
            yield return new WaitForSeconds(waitTime);
            {
                ChannelData channel = PlayerDatas[playerData].channels[channelId];

                if (channel.soundData == null)
                {
                    Debug.LogError(" channel.soundData null channelId = " + channelId);
                    yield break;
                }
                float volume_start = channel.soundData.GetVolume();

                float time = 0;
                channel.isEnabled = true;
                while (channel.isEnabled && time < fadeTime)
                {
                    channel.soundData.volume_temporary = volume_start + (volume_final - volume_start) * (time / fadeTime);
                    channel.src.volume = channel.soundData.GetVolume() * PlayerDatas[playerData].volume;
                    yield return 0;
                    time += Time.deltaTime;
                }
                channel.soundData.volume_temporary = volume_final;
                channel.src.volume = channel.soundData.GetVolume() * PlayerDatas[playerData].volume;
            }
        }

        /// <summary>
        /// The time of the curve's last key sets the duration, so the default BattleBGMFadeSetting
        /// curves run one second. The curve value goes into volume_temporary, and the volume
        /// argument scales the result. Frames with no SoundData on the channel are skipped, and
        /// endEvent runs even when a Stop ends the fade early.
        /// </summary>
        public IEnumerator FadeSound(SoundPlayerType playerData, int channelId, AnimationCurve volumeCurve , float volume = 1.0f , System.Action endEvent = null)
        {
            ChannelData channel = PlayerDatas[playerData].channels[channelId];

            float time = 0;
            float lastTime = volumeCurve[volumeCurve.length - 1].time;
            channel.isEnabled = true;
            float volume_final = volumeCurve.Evaluate(lastTime);
            while (channel.isEnabled && time < lastTime)
            {
                if (channel.soundData != null)
                {
                    channel.soundData.volume_temporary = volumeCurve.Evaluate(time);
                    channel.src.volume = channel.soundData.GetVolume() * PlayerDatas[playerData].volume * volume;
                }
                yield return 0;
                time += Time.deltaTime;
            }

            if (channel.soundData != null)
            {
                channel.soundData.volume_temporary = volume_final;
                channel.src.volume = channel.soundData.GetVolume() * PlayerDatas[playerData].volume * volume;
            }

            if (endEvent != null)
            {
                endEvent();
            }
        }

        /// <summary>
        /// On resume, mutes or unmutes Bgm and Jingle again according to PluginTest.IsPlayingMusic.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if(pause==false)
            {
                if (PluginTest.IsPlayingMusic())
                {
                    MutePlayer(SoundPlayerType.Bgm, true);
                    MutePlayer(SoundPlayerType.Jingle,true);
                }
                else
                {
                    MutePlayer(SoundPlayerType.Bgm,false );
                    MutePlayer(SoundPlayerType.Jingle,false );
                }
            }
        }

		public bool IsPlaying(SoundPlayerType player, int channelID)
		{
			bool result = false;
			if(PlayerDatas[player].channels[channelID].src.isPlaying == true)
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// True if any channel of the player is playing; a player with no channels reports false.
		/// </summary>
		public bool IsPlaying(SoundPlayerType player)
		{
			bool result = false;

			for(int i = 0; i < PlayerDatas[player].channels.Length; ++i)
			{
				if(PlayerDatas[player].channels[i].src.isPlaying == true)
				{
					result = true;
					break;
				}
			}

			return result;
		}

    }

}
