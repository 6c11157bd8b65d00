/*
 * Fetches the present box and claims presents, keeping the list, the claimed entries and their
 * count in static fields shared by all instances. After a successful claim it counts the claimed
 * entries, applies the new currency balances and adds the received units. It then updates stamina,
 * all in CommonDataManager.
 */
using UnityEngine;

public class PresentNetwork{

	private static NwCmdPresentList.Data00[] presentList;
	private static NwCmdPresentReceive.Data01[] receivePresentList;
	private static int presentReceiveCount;


	public NwCmdPresentList.Data00[] GetPresentList{get{return presentList;}}
	public NwCmdPresentReceive.Data01[] GetReceivePresentList{get{return receivePresentList;}}
	public int GetPresentReceiveCnt{get{return presentReceiveCount;}}


	public void StartNwCmdPresentList(NetworkManager.CompletedDelegate del)
	{
		var cmd = new NwCmdPresentList ();
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
				presentList = cmd.outParam._00;
			}
			if (del != null) {
				del(result);
			}
		});
	}

	public void StartNwCmdPresentRecive(string[] presentIds , string[] hotenIds, NetworkManager.CompletedDelegate del)
	{
		var cmd = new NwCmdPresentReceive (presentIds , hotenIds);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
				// Field _01 holds the claimed entries, _03 the new balances, _02 the granted
				// units, and _04 to _06 the stamina values.
				receiveGetPresentCount(cmd.outParam._01);
				reciveGetPresent(cmd.outParam._03);
				reciveGetUnit(cmd.outParam._02);
				receivePresentList = cmd.outParam._01;
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.SetStamina(cmd.outParam._04 , cmd.outParam._05 , cmd.outParam._06);
			}
			if (del != null) {
				del(result);
			}
		});
	}

	private void receiveGetPresentCount(NwCmdPresentReceive.Data01[] data)
	{
		// Counts only entries whose _02 equals 1; for example, the values 1, 0, 1 give a count of
		// 2.
		presentReceiveCount = 0;
		for (var i =0; i < data.Length;i++){
			if(data[i]._02 == 1) presentReceiveCount ++;
		}
	}

	private void reciveGetPresent(NwCmdPresentReceive.Data03[] data)
	{
		for (var i =0; i < data.Length;i++) {
			// _00 picks the kind and _02 is the new balance, which is assigned rather than added.
			// The total m_WebMonney is rebuilt from the new part plus the other, unchanged part.
			switch (data[i]._00) {
			case 1://crystal
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyToll = data[i]._02;
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyFree + data[i]._02;
				break;
			case 2://mokongcrystal
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyFree = data[i]._02;
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonneyToll + data[i]._02;
				break;
			case 3://friend
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_FriendPoint = data[i]._02;
				SingletonMonoBehaviour<FooterCntrol>.Instance.CountSetShop(SingletonMonoBehaviour<ShopManager>.Instance.FriendGachaCanCnt);
				break;
			case 4://coin
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_GameMonney = data[i]._02;
				break;
			case 9://item
				// Items go through AddMomongaItem with _01 and _02 instead of a direct assignment.
				SingletonMonoBehaviour<CommonDataManager>.Instance.AddMomongaItem(data[i]._01, data[i]._02);
				break;
			default:
				break;
			}
			// An analytics event is sent for every entry, including kinds the switch ignores.
			KpiSendWrapper.SendEvent(new Kpi.PresentReceive(data[i]._01, data[i]._02));
		}
	}
	private void reciveGetUnit(NwDataPlayerUnit[] data)
	{	
		for (var i =0; i < data.Length;i++) {
			var newCard = new CommonDataManager.cls_OneCardData(data[i]._01 , data[i]._02 , data[i]._03 , data[i]._09 , data[i]._10  , data[i]._11 , data[i]._07 , data[i]._08 , data[i]._04 , data[i]._05 , data[i]._06);
			// The unit number from _00 is the key the card is stored under.
			newCard.M_UsedNo = data[i]._00;
			SingletonMonoBehaviour<CommonDataManager>.Instance.AddOneCardData(newCard.M_UsedNo , newCard);
		}
	}
}
