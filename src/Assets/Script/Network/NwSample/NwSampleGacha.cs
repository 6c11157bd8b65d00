/*
 * Sends gacha commands from a debug GUI submenu, using the NwSampleMain on the same GameObject for
 * requests, the busy flag and result recording. Each Start method sets IsBusy and routes its
 * result to NwCmdGachaCompleted, which records it and clears the flag. The exec command gets its
 * box id from the button pressed, and the other parameters come from fixed fields.
 */
using UnityEngine;

public class NwSampleGacha : MonoBehaviour
{
    private NwSampleMain sample;
    private int masterId = 6;
    private int masterVersion = 1;
    private int detailVersion = 1;
    private int freeVersion = 1;
    private int times = 1;

    void Start()
    {
        sample = this.gameObject.GetComponent<NwSampleMain>();
    }

    private void StartNwCmdGachaTop()
    {
        sample.IsBusy = true;
        NwCmdGachaTop cmd = new NwCmdGachaTop();
        // On success the busy flag stays set until the bundles listed in the reply finish loading.
        // The load error is then wrapped in a new Result with empty strings, so the same
        // completion path records it. A failed request skips loading and completes at once.
        sample.GetNetworkManager().Request( cmd, delegate( NetworkManager.Result result ){
            if( result.Error == NetworkError.NoError ){
                SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle(cmd.outParam._02, AssetBundleManager.LoadTiming.MainMenuGacha);
                SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundle(delegate (NetworkError err) {
                    //ここまで戻ってきたら、ロード完了
                    NwCmdGachaCompleted(new NetworkManager.Result(err, string.Empty, string.Empty, string.Empty));
                });
            }else{
                NwCmdGachaCompleted(result);
            }
        });
    }

    private void StartNwCmdGachaList()
    {
        sample.IsBusy = true;
        NwCmdGachaList cmd = new NwCmdGachaList(0);
        sample.GetNetworkManager().Request(cmd, NwCmdGachaCompleted);
    }

    private void StartNwCmdGachaFree()
    {
        sample.IsBusy = true;
        NwCmdGachaFree cmd = new NwCmdGachaFree(times, freeVersion);
        sample.GetNetworkManager().Request(cmd, NwCmdGachaCompleted);
    }

    private void StartNwCmdGachaExec(int boxId)
    {
        sample.IsBusy = true;
        NwCmdGachaExec cmd = new NwCmdGachaExec(masterId, masterVersion,
            detailVersion, boxId);
        sample.GetNetworkManager().Request(cmd, NwCmdGachaCompleted);
    }

    private void NwCmdGachaCompleted(NetworkManager.Result result)
    {
        sample.SetVariable(result);
        sample.IsBusy = false;
    }

    public void OnGUILabel()
    {
    }

    public void OnGUIGacha()
    {
        sample.BeginSubMenu();
        sample.SetButton("ガチャメインバナー取得", delegate () { StartNwCmdGachaTop(); });
        sample.SetButton("有料ガチャリスト取得", delegate () { StartNwCmdGachaList(); });
        sample.SetButton("有料ガチャ実行(無限)", delegate () { StartNwCmdGachaExec(1); });
        sample.SetButton("有料ガチャ実行(ユニット排出)", delegate () { StartNwCmdGachaExec(2); });
        sample.SetButton("無料ガチャ実行", delegate () { StartNwCmdGachaFree(); });
        sample.EndSubMenu(delegate () { });
    }
}
