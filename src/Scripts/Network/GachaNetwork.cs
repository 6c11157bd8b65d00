/*
 * Sends the gacha commands and keeps the banner, free-draw version, free text, gacha list and last
 * draw results in static fields shared by all instances. StartNwCmdGachaTop should run before
 * StartNwCmdGachaFree, because the free draw sends the gachaFreeVersion saved by the top call;
 * that value stays 0 until the top call succeeds. After a draw, the results are sent as analytics
 * events and the player's currency in CommonDataManager is updated.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaNetwork{

	private static string gachaBannerInfo;
	private static int gachaFreeVersion;
	private static string gachaFreeText;
	private static NwCmdGachaList.Data00[] gachaListInfo;
	private static NwDataGacha[] gachaResultInfo;

	public string GetGachaBannerInfo{get{return gachaBannerInfo;}}
	public string GetGachaFreeText{get{return gachaFreeText;}}
	public NwCmdGachaList.Data00[] GetGachaListInfo{get{return gachaListInfo;}}
	public NwDataGacha[] GetGachaResultInfo{get{return gachaResultInfo;}}


	public void StartNwCmdGachaTop(NetworkManager.CompletedDelegate del)
	{
		var cmd = new NwCmdGachaTop ();
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
				gachaBannerInfo = cmd.outParam._00;
				gachaFreeVersion = cmd.outParam._01;
				gachaFreeText = cmd.outParam._03;
				LHDebug.LogWarning("Gacha Free Version:" + gachaFreeVersion.ToString());
				// On success the callback waits until the asset bundles named in _02 have loaded.
				// It then receives a new Result that carries only the load error, not the server
				// result.
				SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle (cmd.outParam._02 , AssetBundleManager.LoadTiming.MainMenuGacha);
				SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundle (delegate(NetworkError error){
					var scrambledResult = new NetworkManager.Result(error, string.Empty, string.Empty, string.Empty);
					if (del != null) {
						del(scrambledResult);
					}
				});
			} else {
				if (del != null) {
					del(result);
				}
			}
		});
	}

	public void StartNwCmdGachaList(NetworkManager.CompletedDelegate del)
	{
		int flag;
		// Tutorial progress of 11 or less sends flag 1, and progress of 12 or more sends 0.
		if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <= 11)
		{
			flag=1;
		}
		else
		{
			flag=0;
		}

		LHDebug.LogWarning("GetGachaList Tutorial Flag:" + flag.ToString());
		var cmd = new NwCmdGachaList (flag);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
				gachaListInfo = cmd.outParam._00;
			}
			if (del != null) {
				del(result);
			}
		});
	}

	public void StartNwCmdGachaFree(int count, NetworkManager.CompletedDelegate del)
	{
		LHDebug.LogWarning("Gacha Free Version:" + gachaFreeVersion.ToString());
		var cmd = new NwCmdGachaFree (count , gachaFreeVersion);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
				gachaResultInfo = cmd.outParam._01;
				// Field _00 of each drawn entry is collected as an item id for the analytics
				// event. The coin cost comes from the ShopManager's selected gacha.
				var itemIds = new List<int>();
				for (var i =0 ;i < gachaResultInfo.Length; i++) {
					itemIds.Add(gachaResultInfo[i]._00);
				}
				KpiSendWrapper.SendEvent(new Kpi.GachaDone(gachaFreeVersion, "coin", SingletonMonoBehaviour<ShopManager>.Instance.getSelGachaUseMoney(), gachaResultInfo.Length, itemIds.ToArray()));
				// Field _02 replaces the friend point balance rather than adding to it.
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_FriendPoint = cmd.outParam._02;
			}
			if (del != null) {
				del(result);
			}
		});
	}

	public void StartNwCmdGachaExec(NetworkManager.CompletedDelegate del)
	{
		// The selected gacha data and box id must already be set on ShopManager when this is
		// called, since both are read here.
		var selGachaData = SingletonMonoBehaviour<ShopManager>.Instance.SelGachaData;
		var cmd = new NwCmdGachaExec(
			selGachaData.m_MasterId,
			selGachaData.m_MasterVer,
			selGachaData.m_DetailVer,
			SingletonMonoBehaviour<ShopManager>.Instance.IsSelBoxID
		);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
				gachaResultInfo = cmd.outParam._01;
				var itemIds = new List<int>();
				for (var i =0 ;i < gachaResultInfo.Length; i++) {
					itemIds.Add(gachaResultInfo[i]._00);
				}
				// Spent crystals are the old total minus the new paid (_02) and free (_03)
				// balances. This must run before m_WebMonney is overwritten below; for example,
				// 100 before and 60 + 30 after gives 10.
				var useCrystal = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney - cmd.outParam._02 - cmd.outParam._03;
				KpiSendWrapper.SendEvent(new Kpi.GachaDone(selGachaData.m_MasterId, "crystal", useCrystal, gachaResultInfo.Length, itemIds.ToArray()));
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyToll = cmd.outParam._02;
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyFree = cmd.outParam._03;
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney = cmd.outParam._02 + cmd.outParam._03;
			}
			if (del != null) {
				del(result);
			}
		});
	}
}
