/*
 * Saves small records to PlayerPrefs and loads them back: user credentials, a network/stage
 * snapshot, a terminal guid, pending shop purchases, shop product requests and an asset bundle
 * crc. Every record is packed with NetworkPacker.Pack and unpacked with Unpack, using one shared
 * token and type. A load treats an empty string or a failed unpack as "nothing stored": it logs
 * the exception and returns null or a fresh default, depending on the record. User info is kept in
 * step with NetworkManager.Auth. Saving copies Auth into userInfo, and loading pushes only the
 * stored data version back. Shop purchases are changed by loading the whole list, editing it and
 * saving it back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LocalSaveDataManager : SingletonMonoBehaviour<LocalSaveDataManager>
{
	/// <summary>
	/// Fields are public so NetworkPacker can serialize them. The record is stored under a key that
	/// depends on the server stage.
	/// </summary>
	[System.Serializable]
	public class UserInfo
	{
		public string userId;
		public string password;
		public int dataVersion;

		/// <summary>
		/// Clear sets the fields to empty strings and zero, so a new instance never holds null
		/// credentials.
		/// </summary>
		public UserInfo()
		{
			Clear();
		}

		public void Clear()
		{
			userId = string.Empty;
			password = string.Empty;
			dataVersion = 0;
		}
		
		/// <summary>
		/// Resets the matching fields on NetworkManager.Auth, not on this object, and does nothing
		/// when Auth is null. DeleteUserInfo calls it together with Clear so both copies end up
		/// empty.
		/// </summary>
		public void ClearAuth()
		{
			var auth = SingletonMonoBehaviour<NetworkManager>.Instance.Auth;
			if (auth != null)
			{
				auth.UserId = string.Empty;
				auth.UserPassword = string.Empty;
				auth.DataVersion = 0;
			}
		}

		public void Set(string userId, string password, int dataVersion)
		{
			this.userId = userId;
			this.password = password;
			this.dataVersion = dataVersion;
		}
	}
	public UserInfo userInfo;

	/// <summary>
	/// Saved and restored as one block by SaveNetworkInfo and LoadNetworkInfo.
	/// </summary>
	[System.Serializable]
	public class NetworkInfo
	{
		public NwCmdRentalList	nwcmdRentalList;
		public NwCmdDungeonStart	nwcmdDungeonStart;
		public FriendData friendData;
		public StageData stageData;
		public int	gameoverId;
		public Kpi.KpiBattleCommon				kpiBattleCommon;
		public	KpiBattle					kpiBattle;
		public	KpiWave						kpiWave;

		/// <summary>
		/// Only friendData and stageData are created here. The command and KPI fields stay null
		/// until assigned, so code that reads them must check for null.
		/// </summary>
		public NetworkInfo()
		{
			friendData = new FriendData();
			stageData = new StageData();
		}

		public class FriendData
		{
			public int	m_selectFriendNo;
		}

		public class StageData
		{
			public int	m_SelectArea;
			public int	m_SelectStage;
			public int	m_SelectStageMasterId;
			public float m_BattleTimer;
			public int	m_Difficult;
			public int	m_AreaType;			// ArenaType
			public int	m_DungeonType;		// DungeonType
		
			public int	m_MemSingleAreaID;		// 演出確認メニュー一人用アリアID保存用
			public int	m_MemMultiAreaID;		// 演出確認メニュー協力戦アリアID保存用

			public int	m_MemSingleStageMasterID;	// 演出確認メニュー一人用ステージID保存用
			public int	m_MemMultiStageMasterID;	// 演出確認メニュー協力戦ステージID保存用

			public int	m_logicLv_StockCard;		// ストックカードに対する適正Lv
			public int	m_logicLv_BoostCard;		// ブーストカードに対する適正Lv
			public bool	m_IsMulti;
		}
	}
	public NetworkInfo networkInfo;

	[System.Serializable]
	public class TerminalInfo
	{
		public string guid;
	}
	public TerminalInfo terminalInfo;

	/// <summary>
	/// The whole list is rewritten on every add or remove. See AddShopBuyInfo for how entries are
	/// matched.
	/// </summary>
	[System.Serializable]
	public class ShopBuyInfo
	{
		public class Data
		{
			public string receipt;
			public string signedData;
			public string signature;
			public int id;
			public string price;
			public string productId;
		}
		/// <summary>
		/// Starts empty, so a default ShopBuyInfo can report Count 0 without a null check.
		/// </summary>
		public List<Data> datas = new List<Data>();
	}
	public ShopBuyInfo shopBuyInfo;

	[System.Serializable]
	public class ShopProductInfo
	{
		public List<PurchaseManager.RequestInfo> requestInfo = new List<PurchaseManager.RequestInfo>();
	}
	public ShopProductInfo shopProductInfo;

	[System.Serializable]
	public class AssetBundleInfo
	{
		public string crc = string.Empty;
	}
	public AssetBundleInfo assetBundleInfo;

	/// <summary>
	/// Every Pack and Unpack call in this class passes this same type and token pair.
	/// </summary>
	NetworkPacker.Type packType = NetworkPacker.Type.JsonEnc;
	string packToken = string.Empty;

	/// <summary>
	/// Keeps the manager and its in-memory userInfo alive across scene loads.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Reads NetworkManager's Config on every access, so Config must exist before any user-info
	/// call. For example, stage "staging2" gives "LocalSaveData.UserInfo_stg2", and any stage not
	/// listed gives the _app key. Each stage therefore keeps separate credentials.
	/// </summary>
	string UserInfoPrefsName
	{
		get
		{
			if(SingletonMonoBehaviour<NetworkManager>.Instance.Config.Stage == "dev")
			{
				return "LocalSaveData.UserInfo_v1";
			}
			else if(SingletonMonoBehaviour<NetworkManager>.Instance.Config.Stage == "staging")
			{
				return "LocalSaveData.UserInfo_stg";
			}
			else if(SingletonMonoBehaviour<NetworkManager>.Instance.Config.Stage == "staging2")
			{
				return "LocalSaveData.UserInfo_stg2";
			}
			else if(SingletonMonoBehaviour<NetworkManager>.Instance.Config.Stage == "staging3")
			{
				return "LocalSaveData.UserInfo_stg3";
			}
			else
			{
				return "LocalSaveData.UserInfo_app";
			}
		}
	}
	/// <summary>
	/// These keys are the same for every stage.
	/// </summary>
	string NetworkInfoPrefsName 	{ get {return "LocalSaveData.NetworkInfo";} }
	string TerminalInfoPrefsName 	{ get {return "LocalSaveData.TerminalInfo";} }
	string ShopBuyInfoPrefsName 	{ get {return "LocalSaveData.ShopBuyInfo";} }
	string ShopProductInfoPrefsName	{ get {return "LocalSaveData.ShopProductInfo";} }
	string AssetBundleInfoPrefsName	{ get {return "LocalSaveData.AssetBundleInfo";} }

	/// <summary>
	/// Removes the stored key, empties both userInfo and Auth, shows the now-empty user id and
	/// resets two system-data flags. userInfo is created first if it is null so that Clear has
	/// something to act on.
	/// </summary>
	public void DeleteUserInfo()
	{
		PlayerPrefs.DeleteKey(UserInfoPrefsName);
		if(userInfo==null)
			userInfo = new UserInfo();
		userInfo.Clear();
		userInfo.ClearAuth();
		
		SingletonMonoBehaviour<NetworkManager>.Instance.SetDisplayUserId(userInfo.userId);

		SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.Menu_DeckBtnFlagReset();
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.PolicyApprovalFlag_OFF();

		LHDebug.Log( "LocalSaveDataManager DeleteUserInfo..." );
	}

	/// <summary>
	/// userInfo is set to null first so a failed unpack cannot leave the old value in place. The
	/// method always ends with a non-null userInfo.
	/// </summary>
	public void LoadUserInfo()
	{
		string text = PlayerPrefs.GetString(UserInfoPrefsName);
		userInfo = null;
		if(text != string.Empty)
		{
			try
			{
				userInfo = NetworkPacker.Unpack<UserInfo>(text, packToken, packType);
			}
			catch (System.Exception e)
			{
				LHDebug.Log("LoadUserInfo error : " + e.ToString());
			}
		}

		if(userInfo==null)
			userInfo = new UserInfo();

		// Only the data version goes back into Auth. The stored id and password stay in userInfo.
		var auth = SingletonMonoBehaviour<NetworkManager>.Instance.Auth;
		if(auth != null)
			auth.DataVersion = userInfo.dataVersion;
	}

	/// <summary>
	/// Auth is the source when present, overwriting userInfo. When Auth is null, whatever userInfo
	/// already holds is saved, which may be the empty defaults. Returns the packed string.
	/// </summary>
	public string SaveUserInfo()
	{
		string text = string.Empty;
		if(userInfo == null)
			userInfo = new UserInfo();

		var auth = SingletonMonoBehaviour<NetworkManager>.Instance.Auth;
		if(auth != null)
			userInfo.Set(auth.UserId, auth.UserPassword, auth.DataVersion);

		text = NetworkPacker.Pack(userInfo, packToken, packType);
		PlayerPrefs.SetString(UserInfoPrefsName, text);
		return text;
	}

	/// <summary>
	/// Only the stored key is removed, because this class keeps no in-memory NetworkInfo.
	/// </summary>
	public void DeleteNetworkInfo()
	{
		PlayerPrefs.DeleteKey(NetworkInfoPrefsName);
		LHDebug.Log("LocalSaveDataManager DeleteNetworkInfo...");
	}

	/// <summary>
	/// Returns null when nothing is stored or the unpack fails, unlike the user, shop and
	/// asset-bundle loads, which return defaults. Callers must handle null.
	/// </summary>
	public NetworkInfo LoadNetworkInfo()
	{
		NetworkInfo info = null;
		string text = PlayerPrefs.GetString(NetworkInfoPrefsName);
		if(text != string.Empty)
		{
			try
			{
				info = NetworkPacker.Unpack<NetworkInfo>(text, packToken, packType);
			}
			catch (System.Exception e)
			{
				LHDebug.Log("NetworkInfo error : " + e.ToString());
			}
		}
		if(info != null)
		{
			if(info.nwcmdDungeonStart != null)
				info.nwcmdDungeonStart.outParam._08 = null;	// 古いセーブデータならここに値が残っている場合があるので、ここでクリアにしておく
			LHDebug.Log("****** LoadNetworkInfo");
			LHDebug.Log("nwcmdRentalList : "	+ info.nwcmdRentalList);
			LHDebug.Log("nwcmdDungeonStart: "	+ info.nwcmdDungeonStart);
			LHDebug.Log("friendData.m_selectFriendNo: "	+ info.friendData.m_selectFriendNo);
			LHDebug.Log("stageData.m_SelectStage: "	+ info.stageData.m_SelectStage);
			LHDebug.Log("gameoverId: "	+ info.gameoverId);
		}
		return info;
	}

	/// <summary>
	/// info must not be null, because the log lines read its fields after packing.
	/// </summary>
	public string SaveNetworkInfo(NetworkInfo info)
	{
		string text = string.Empty;
		text = NetworkPacker.Pack(info, packToken, packType);
		PlayerPrefs.SetString(NetworkInfoPrefsName, text);
		LHDebug.Log("****** SaveNetworkInfo");
		LHDebug.Log("nwcmdRentalList : "	+ info.nwcmdRentalList);
		LHDebug.Log("nwcmdDungeonStart: "	+ info.nwcmdDungeonStart);
		LHDebug.Log("friendData: "			+ info.friendData);
		LHDebug.Log("stageData: "			+ info.stageData);
		LHDebug.Log("gameoverId: "			+ info.gameoverId);
		LHDebug.Log("text: "				+ text);
		return text;
	}

	public void DeleteTerminalInfo()
	{
		PlayerPrefs.DeleteKey(TerminalInfoPrefsName);
		LHDebug.Log("LocalSaveDataManager DeleteTerminalInfo...");
	}

	/// <summary>
	/// Returns the stored guid, or an empty string when nothing is stored or the unpack fails.
	/// </summary>
	public string LoadTerminalInfo()
	{
		LocalSaveDataManager.TerminalInfo info = null;
		string guid = string.Empty;

		string text = PlayerPrefs.GetString(TerminalInfoPrefsName);
		if(text != string.Empty)
		{
			try
			{
				info = NetworkPacker.Unpack<LocalSaveDataManager.TerminalInfo>(text, packToken, packType);
			}
			catch (System.Exception e)
			{
				LHDebug.Log("TerminalInfo error : " + e.ToString());
			}
		}

		if(info != null)
			guid = info.guid;

		LHDebug.Log("****** LoadTerminalInfo");
		LHDebug.Log("guid: "	+ guid);
		return guid;
	}

	/// <summary>
	/// Overwrites any previous record with a new one that holds only this guid.
	/// </summary>
	public string SaveTerminalInfo(string guid)
	{
		LocalSaveDataManager.TerminalInfo info = new LocalSaveDataManager.TerminalInfo();
		info.guid = guid;

		string text = NetworkPacker.Pack(info, packToken, packType);
		PlayerPrefs.SetString(TerminalInfoPrefsName, text);
		LHDebug.Log("****** SaveTerminalInfo");
		LHDebug.Log("text: "	+ text);
		return text;
	}

	/// <summary>
	/// Returns the updated list when a new entry is added. Returns null, and saves nothing, when an
	/// entry with the same receipt, signedData, signature and id already exists. price and
	/// productId are not compared, so a repeat that differs only in price counts as a duplicate.
	/// </summary>
	public ShopBuyInfo AddShopBuyInfo(string receipt, string signedData, string signature, int id, string price, string productId = "")
	{
		var data = LoadShopBuyInfo();
		var result = FindShopBuyInfo(data, receipt, signedData, signature, id);

		LHDebug.Log("@@@@@@@@@@ LocalSaveDataManager.AddShopBuyInfo: " + result);

		if(result < 0)
		{
			var product = new ShopBuyInfo.Data();
			product.receipt 	= receipt;
			product.signedData 	= signedData;
			product.signature 	= signature;
			product.id 			= id;
			product.price 		= price;
			product.productId 	= productId;
			data.datas.Add(product);

			SaveShopBuyInfo(data);
			return data;
		}
		return null;
	}

	/// <summary>
	/// Removes at most one matching entry, the one with the highest index, and saves only if
	/// something was removed. Returns the list in either case.
	/// </summary>
	public ShopBuyInfo RemoveShopBuyInfo(string receipt, string signedData, string signature, int id)
	{
		var data = LoadShopBuyInfo();
		var result = FindShopBuyInfo(data, receipt, signedData, signature, id);
		if(result >= 0)
		{
			data.datas.Remove(data.datas[result]);
			SaveShopBuyInfo(data);
		}

		LHDebug.Log("@@@@@@@@@@ LocalSaveDataManager.RemoveShopBuyInfo: " + result);

		return data;
	}

	/// <summary>
	/// Scans backwards, so with duplicates the highest matching index is returned. Returns -1 when
	/// nothing matches. String == compares values, and null matches null.
	/// </summary>
	int FindShopBuyInfo(ShopBuyInfo info, string receipt, string signedData, string signature, int id)
	{
		for(int i=info.datas.Count-1;i>=0;i--)
		{
			if( info.datas[i].receipt 	== receipt &&
				info.datas[i].signedData== signedData &&
				info.datas[i].signature	== signature &&
				info.datas[i].id		== id)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Never returns null. A missing or unreadable record gives an empty list.
	/// </summary>
	public ShopBuyInfo LoadShopBuyInfo()
	{
		ShopBuyInfo info = null;
		string text = PlayerPrefs.GetString(ShopBuyInfoPrefsName);
		if(text != string.Empty)
		{
			try
			{
				info = NetworkPacker.Unpack<ShopBuyInfo>(text, packToken, packType);
			}
			catch (System.Exception e)
			{
				LHDebug.Log("ShopBuyInfo error : " + e.ToString());
			}
		}

		LHDebug.Log("****** LoadShopBuyInfo");

		if(info == null)
			info = new ShopBuyInfo();
		
		LHDebug.Log("info: " + info + " count: "	 + info.datas.Count);
		return info;
	}

	public string SaveShopBuyInfo(ShopBuyInfo info)
	{
		string text = NetworkPacker.Pack(info, packToken, packType);
		PlayerPrefs.SetString(ShopBuyInfoPrefsName, text);
		LHDebug.Log("****** SaveShopBuyInfo");
		LHDebug.Log("text: " + text);
		LHDebug.Log("info: " + info + " count: " + info.datas.Count);
		return text;
	}

	/// <summary>
	/// Never returns null. A missing or unreadable record gives an empty request list.
	/// </summary>
	public ShopProductInfo LoadShopProductInfo()
	{
		ShopProductInfo info = null;
		string text = PlayerPrefs.GetString(ShopProductInfoPrefsName);
		if(text != string.Empty)
		{
			try
			{
				info = NetworkPacker.Unpack<ShopProductInfo>(text, packToken, packType);
			}
			catch (System.Exception e)
			{
				LHDebug.Log("@@@@@@@@@@ ShopProductInfo error : " + e.ToString());
			}
		}

		if(info == null)
			info = new ShopProductInfo();
		
		LHDebug.Log("@@@@@@@@@@ LocalSaveDataManager.LoadShopProductInfo: " + info.requestInfo.Count);
		return info;
	}

	/// <summary>
	/// The List constructor copies the caller's entries into a new list, so later changes to the
	/// caller's list are not saved. Passing null makes that constructor throw.
	/// </summary>
	public string SaveShopProductInfo(List<PurchaseManager.RequestInfo> requestInfo)
	{
		var info = LoadShopProductInfo();
		info.requestInfo = new List<PurchaseManager.RequestInfo>(requestInfo);

		string text = NetworkPacker.Pack(info, packToken, packType);
		PlayerPrefs.SetString(ShopProductInfoPrefsName, text);
		LHDebug.Log("@@@@@@@@@@ LocalSaveDataManager.SaveShopProductInfo: " + info.requestInfo.Count);
		return text;
	}

	/// <summary>
	/// Returns the stored crc, or an empty string when nothing is stored or the unpack fails.
	/// </summary>
	public string LoadAssetBundleInfo()
	{
		AssetBundleInfo info = null;
		string text = PlayerPrefs.GetString(AssetBundleInfoPrefsName);
		if(text != string.Empty)
		{
			try
			{
				info = NetworkPacker.Unpack<AssetBundleInfo>(text, packToken, packType);
			}
			catch (System.Exception e)
			{
				LHDebug.Log("AssetBundleInfo error : " + e.ToString());
			}
		}

		LHDebug.Log("****** LoadAssetBundleInfo");

		if(info == null)
			info = new AssetBundleInfo();

		LHDebug.Log("crc: "		+ info.crc);
		return info.crc;
	}

	/// <summary>
	/// Overwrites the record with a new one that holds only this crc.
	/// </summary>
	public string SaveAssetBundleInfo(string crc)
	{
		AssetBundleInfo info = new AssetBundleInfo();
		info.crc = crc;

		string text = NetworkPacker.Pack(info, packToken, packType);
		PlayerPrefs.SetString(AssetBundleInfoPrefsName, text);
		LHDebug.Log("****** SaveAssetBundleInfo");
		LHDebug.Log("text: "	+ text);
		return text;
	}

}
