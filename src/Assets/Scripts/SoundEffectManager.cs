/*
 * Loads every sound effect listed in the first sheet of SoundEffectMaster into an array indexed by
 * row position, then serves them by that index. Start launches the asynchronous loader. It reads
 * entries from the GameSkillSE asset bundle when the network config allows bundles and from
 * Resources otherwise. Entries load one at a time, polling every frame until each request is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CybeVex;


public class SoundEffectManager : SingletonMonoBehaviour<SoundEffectManager> {
	SoundData[]		soundDatas;

	public SoundEffectMaster master { get; private set; }

	public int NUM_SE { get { return soundDatas.Length; } }

	void Start () {
		StartCoroutine( InitSoundDatasAsync() );
	}

	void InitSoundDatas()
	{
		master = DataLoader.GetMasterData<SoundEffectMaster>();
		soundDatas = new SoundData[ master.sheets[0].list.Count ];
		for ( int i = 1; i < soundDatas.Length; i++ ) {
			soundDatas[i] = (SoundData)Resources.Load<SoundData>(master.sheets[0].list[i].path );
			if( soundDatas[i] == null ) {
				Debug.LogError( string.Format("効果音がありません SoundEffectMaster  ID = {0,3}   path = \"{1}\"", i, master.sheets[0].list[i].path ) );
			}
		}
	}

	IEnumerator InitSoundDatasAsync()
	{
		master = DataLoader.GetMasterData<SoundEffectMaster>();
		// The array is sized before the first yield, so NUM_SE is valid right after Start, while
		// each entry stays null until its own load finishes.
		soundDatas = new SoundData[ master.sheets[0].list.Count ];

		if ( SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB ) {
			// Starting at 1 leaves slot 0 null, so GetSoundData(0) returns null.
			for ( int i = 1; i < soundDatas.Length; i ++ ) {
				AssetBundleRequest req = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadAsync<SoundData>( "GameSkillSE", master.sheets[0].list[i].path );
				while ( !req.isDone ) {
					yield return 0;
				}
				soundDatas[i] = req.asset as SoundData;
				if( soundDatas[i] == null ) {
					Debug.LogError( string.Format("assetbundle: 効果音がありません SoundEffectMaster  ID = {0,3}   path = \"{1}\"", i, master.sheets[0].list[i].path ) );
				}
			}
		} else {
			for ( int i = 1; i < soundDatas.Length; i ++ ) {
				ResourceRequest req = Resources.LoadAsync<SoundData>( master.sheets[0].list[i].path );
				while ( !req.isDone ) {
					yield return 0;
				}
				soundDatas[i] = req.asset as SoundData;
				if( soundDatas[i] == null ) {
					Debug.LogError( string.Format("効果音がありません SoundEffectMaster  ID = {0,3}   path = \"{1}\"", i, master.sheets[0].list[i].path ) );
				}
			}
		}
	}

	/// <summary>
	/// The ID is used as a row position; an ID at or past NUM_SE throws IndexOutOfRangeException.
	/// </summary>
	public SoundData GetSoundData( int masterID )
	{
		return soundDatas[masterID];
	}

}
