/*
 * Runs dungeon server commands from a debug GUI submenu, using the NwSampleMain component on the
 * same GameObject for requests, the busy flag, the stored master versions and asset-bundle
 * loading. OnGUIDungeon adds one button per command, and each Start method sets sample.IsBusy
 * before it sends and clears it in its callback. The top command writes updated master versions
 * back into sample and queues bundles. The rental list replaces the helper id that the start
 * command sends later.
 */
using UnityEngine;

public class NwSampleDungeon : MonoBehaviour
{
    private NwSampleMain sample;
    private int dungeonType;
    private string rentalUserId;
    private int deckNo;
    private int areaId;
    private int stageId;

    /// <summary>
    /// Fills the request parameters with fixed defaults. rentalUserId keeps this value until a
    /// rental list call returns at least one entry. Every command dereferences sample, so this
    /// lookup must run before any button is pressed.
    /// </summary>
    void Start()
    {
        sample = this.gameObject.GetComponent<NwSampleMain>();
        dungeonType = 0;
        rentalUserId = "10000";
        deckNo = 0;
        areaId = 1;
        stageId = 1;
    }

    private void StartNwCmdDungeonTop()
    {
        sample.IsBusy = true;
        NwCmdDungeonTop cmd = new NwCmdDungeonTop(
            sample.NormalAreaMasterVersion,
            sample.NormalStageMasterVersion,
            sample.EventAreaMasterVersion,
            sample.EventStageMasterVersion,
            sample.MultiAreaMasterVersion,
			sample.MultiStageMasterVersion,
			sample.MultiEventAreaMasterVersion,
			sample.MultiEventStageMasterVersion
		);
        // The busy flag is cleared before the error check, so a failed request also frees the menu
        // and changes no versions.
        sample.GetNetworkManager().Request(cmd, delegate (NetworkManager.Result result) {
            sample.IsBusy = false;
            if (result.Error == NetworkError.NoError) {
                NwCmdDungeonTop.OutParam outParam = cmd.outParam;
                // Each of the eight checks reads a pair of out fields. When the first is positive,
                // the second overwrites the matching version in sample, so the next top request
                // sends it. Zero or a negative value keeps the old version.
                if (outParam._05 > 0) {
                    sample.NormalAreaMasterVersion = outParam._06;
                }
                if (outParam._08 > 0) {
                    sample.NormalStageMasterVersion = outParam._09;
                }
                if (outParam._11 > 0) {
                    sample.EventAreaMasterVersion = outParam._12;
                }
                if (outParam._14 > 0) {
                    sample.EventStageMasterVersion = outParam._15;
                }
                if (outParam._20 > 0) {
                    sample.MultiAreaMasterVersion = outParam._21;
                }
                if (outParam._23 > 0) {
                    sample.MultiStageMasterVersion = outParam._24;
                }
				if (outParam._26 > 0) {
					sample.MultiEventAreaMasterVersion = outParam._27;
				}
				if (outParam._29 > 0) {
					sample.MultiEventStageMasterVersion = outParam._30;
				}
                // Queues the returned bundle list for the main-menu-top timing, then starts
                // loading through sample.
                SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle( outParam._19, AssetBundleManager.LoadTiming.MainMenuTop);
                sample.StartLoadAssetBundle();
            }
        });
    }

    private void StartNwCmdDungeonStart()
    {
        sample.IsBusy = true;
        NwCmdDungeonStart cmd = new NwCmdDungeonStart(
            dungeonType, areaId, stageId, rentalUserId, deckNo, 0);
        sample.GetNetworkManager().Request(cmd, delegate (NetworkManager.Result result) {
            // The shared completion runs first on every outcome, so the result is recorded and
            // IsBusy cleared even on error. Loading for the game timing follows only on success.
            NwCmdDungeonCompleted(result);
            if (result.Error == NetworkError.NoError) {
                SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle(cmd.outParam._08, AssetBundleManager.LoadTiming.Game);
                sample.StartLoadAssetBundle();
            }
        });
    }

    private void StartNwCmdDungeonClear()
    {
        sample.IsBusy = true;
        NwCmdDungeonClear cmd = new NwCmdDungeonClear(dungeonType);
        sample.GetNetworkManager().Request(cmd, NwCmdDungeonCompleted);
    }

    private void StartNwCmdDungeonFail()
    {
        sample.IsBusy = true;
        NwCmdDungeonFail cmd = new NwCmdDungeonFail(dungeonType);
        sample.GetNetworkManager().Request(cmd, NwCmdDungeonCompleted);
    }

    private void StartNwCmdRentalList()
    {
        sample.IsBusy = true;
        NwCmdRentalList cmd = new NwCmdRentalList();
        sample.GetNetworkManager().Request(cmd, delegate (NetworkManager.Result result) {
            if (result.Error == NetworkError.NoError) {
                // Only the first returned entry's id is taken. An empty list keeps the previous
                // rentalUserId.
                if ((cmd.outParam._00.Length > 0)) {
                    rentalUserId = cmd.outParam._00[0]._00;
                    LHDebug.Log("rentalUserId: " + rentalUserId);
                }
            }
            sample.IsBusy = false;
        });
    }

    /// <summary>
    /// Shared callback for commands with no extra result handling: it passes the result to sample,
    /// then releases the busy flag.
    /// </summary>
    private void NwCmdDungeonCompleted(NetworkManager.Result result)
    {
        sample.SetVariable(result);
        sample.IsBusy = false;
    }

    public void OnGUILabel()
    {
    }

    public void OnGUIDungeon()
    {
        sample.BeginSubMenu();
        sample.SetButton("ダンジョントップ", delegate () { StartNwCmdDungeonTop(); });
        sample.SetButton("助っ人リスト取得", delegate () { StartNwCmdRentalList(); });
        sample.SetButton("ダンジョン開始", delegate () { StartNwCmdDungeonStart(); });
        sample.SetButton("ダンジョン成功", delegate () { StartNwCmdDungeonClear(); });
        sample.SetButton("ダンジョン失敗", delegate () { StartNwCmdDungeonFail(); });
        sample.EndSubMenu(delegate () { });
    }
}
