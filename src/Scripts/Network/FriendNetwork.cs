/*
 * Wraps the friend server commands and keeps their latest replies in static fields, so every
 * FriendNetwork instance reads the same top info, follow list and follower list. Each Start method
 * builds a command and sends it through the NetworkManager singleton. It stores the reply only
 * when the error is NoError, then always passes the result to the optional callback.
 * StartNwCmdFriendFollowNum must succeed before the follow or follower list calls, because those
 * write their counts into friendTopInfo. The list calls first map the saved friend sort setting to
 * sortId, then send it with offset.
 */
using UnityEngine;
using System;

public class FriendNetwork{
	/// <summary>
	/// Counts from the follow-number reply, built only when that request succeeds.
	/// </summary>
	public class FriendTopInfo
	{
		public int followCount = 0;
		public int followCountMax = 0;
		public int followerCount = 0;
		public int inviteCount = 0;
		public bool isUsedInvite = false;

		public FriendTopInfo(NwCmdFriendFollowNum.OutParam data){
			followCount = data._00;
			followCountMax = data._01;
			followerCount = data._02;
			inviteCount = data._03;
			// isUsedInvite is true when field _04 is 0, and false for any other value.
			isUsedInvite = data._04 == 0 ;
		}
	}

	public class FriendInfo
	{
		public string userId;
		public string userName;
		public int userLv;
		public bool isFollow;
		public string unitDataId;
		public int unitMasterId;
		public int unitLv;
		public DateTime lastLoginTime;

		public FriendInfo (NwDataFriendFollow data){
			userId = data._00;
			userName = data._01;
			userLv = data._02;
			// isFollow is true only for field _03 values 1 and 3; for example, a value of 2 gives
			// false.
			isFollow = data._03 == 1 || data._03 == 3;
			unitDataId = data._04;
			unitMasterId = data._05;
			unitLv = data._06;
			// DateTime.Parse throws a FormatException when _07 is not a parsable date string, so
			// one bad entry makes the whole constructor fail.
			lastLoginTime = DateTime.Parse(data._07);
		}
	}

	private static FriendTopInfo friendTopInfo;
	private static NwDataFriendFollow[] followInfos;
	private static NwDataFriendFollow[] followerInfos;

	public int sortId {get;set;}
	public int offset {get;set;}

	public CommonDataManager.cls_oneFriendData GetSearchFriendInfo {get;private set;}

	public FriendTopInfo GetFriendTopInfo{get{return friendTopInfo;}}
	public NwDataFriendFollow[] GetFollowList{get{return followInfos;}}
	public NwDataFriendFollow[] GetFollowerList{get{return followerInfos;}}

	/// <summary>
	/// Resets the shared static replies, which empties them for every instance. It also resets this
	/// instance's search result, sortId and offset to null or 0.
	/// </summary>
	public void ClearFriendInfo(){
		followInfos = null;
		followerInfos = null;
		friendTopInfo = null;
		GetSearchFriendInfo = null;
		sortId = 0;
		offset = 0;
	}

	public void AddFollowInfo(NwDataFriendFollow data){}
	public void AddFollowerInfo(NwDataFriendFollow data){}
	void Start () {
	
	}
	public void StartNwCmdFriendFollowNum(NetworkManager.CompletedDelegate del)
	{
		var cmd = new NwCmdFriendFollowNum ();
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
				friendTopInfo = new FriendTopInfo(cmd.outParam);
			}
			if (del != null) {
				del(result);
			}
		});
	}

	public void StartNwCmdFriendFollowList(NetworkManager.CompletedDelegate del)
	{
		setSortMode ();

		// offset is sent as it stands and is never advanced here, so paging depends on the caller
		// setting it.
		var cmd = new NwCmdFriendFollowList (sortId, offset);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			
			if (result.Error == NetworkError.NoError) {
				followInfos = cmd.outParam._00;
				// Requires friendTopInfo from an earlier successful StartNwCmdFriendFollowNum. The
				// count in this reply overwrites the one from that call.
				friendTopInfo.followCount = cmd.outParam._01;
			}
			if (del != null) {
				del(result);
			}
		});
	}

	public void StartNwCmdFriendFollowerList(NetworkManager.CompletedDelegate del)
	{
		setSortMode ();

		var cmd = new NwCmdFriendFollowerList (sortId, offset);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
				followerInfos = cmd.outParam._00;
				friendTopInfo.followerCount = cmd.outParam._01;
			}
			if (del != null) {
				del(result);
			}
		});
	}

	public void StartNwCmdFriendApply(string userId, NetworkManager.CompletedDelegate del)
	{
		var cmd = new NwCmdFriendApply (userId);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (del != null) {
				del(result);
			}
		});
	}

	public void StartNwCmdFriendCancel(string userId, NetworkManager.CompletedDelegate del)
	{
		var cmd = new NwCmdFriendCancel (userId);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (del != null) {
				del(result);
			}
		});
	}

	public void StartNwCmdFriendSearch(string userId, NetworkManager.CompletedDelegate del)
	{
		var cmd = new NwCmdFriendSearch (userId);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
				// The search reply is copied field by field into a NwDataFriendFollow so it can be
				// passed to the cls_oneFriendData constructor.
				GetSearchFriendInfo = new CommonDataManager.cls_oneFriendData(convertOutParam(cmd.outParam));
			}
			if (del != null) {
				del(result);
			}
		});
	}

	private NwDataFriendFollow convertOutParam(NwCmdFriendSearch.OutParam data)
	{
		var storeData = new NwDataFriendFollow ();
		storeData._00 = data._00;
		storeData._01 = data._01;
		storeData._02 = data._02;
		storeData._03 = data._03;
		storeData._04 = data._04;
		storeData._05 = data._05;
		storeData._06 = data._06;
		storeData._07 = data._07;
		return storeData;
	}

	/// <summary>
	/// Maps the sort setting from CommonDataManager to the server sort id: Rare gives 1, Level
	/// gives 2, Login gives 3, and any other setting gives 0.
	/// </summary>
	private void setSortMode()
	{
		CommonDataManager.E_FRIEND_SORT_TYPE sort = SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.getFriendsortConditionFast ();

		switch (sort) {
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_3_Rare:
			sortId = 1;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_2_Level:
			sortId = 2;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_7_Login:
			sortId = 3;
			break;
		default:
			sortId = 0;
			break;
		}
	}
}
