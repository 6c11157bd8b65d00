/*
 * Static helpers that build ordered request lists and pass them with the caller's callback to
 * NetworkManager.Instance.Request. Login and transfer queue a boot request only when not yet
 * booted, then account steps, and end with a login request. Both attach a RequestCompleted handler
 * that records server time on success and removes itself; the transfer handler calls
 * SetLoadDataToAuth on error.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 汎用通信クラス
/// </summary>
public class NwCmdUtil
{
	/// <summary>
	/// Written only by StartLogin and StartTransfer; false until one of them runs.
	/// </summary>
	public static bool IsNewUser{get; private set;}

	/// <summary>
	/// ログイン開始
	/// </summary>
	public static void StartLogin( NetworkManager.CompletedDelegate userCallback )
	{
		List<NwCmdBase> nextRequestList = new List<NwCmdBase>();
		NwAuthBase authClass = NetworkManager.Instance.Auth;

		// BOOT
		if( NetworkManager.Instance.IsBoot == false ){
			nextRequestList.Add( new NwCmdBoot( NetworkManager.Instance.Config.Stage ) );
		}
		// ENTRY
		if( authClass.IsValidUserId( authClass.UserId ) ){
			IsNewUser = false;
			// A returning user with a stored token skips NwCmdToken, leaving just Boot (if needed)
			// then Login.
			if (string.IsNullOrEmpty(authClass.Token)){
			nextRequestList.Add( new NwCmdToken() );
			}
		}else{
			IsNewUser = true;
			// No valid user id means an entry request is queued ahead of login.
			nextRequestList.Add( new NwCmdEntry() );
		}
		
		nextRequestList.Add( new NwCmdLogin() );

		// Subscribed before Request so the handler sees this batch finish; LoginCompleted removes
		// itself on its first call, whatever the error.
		NetworkManager.Instance.RequestCompleted += LoginCompleted;
		NetworkManager.Instance.Request( nextRequestList , userCallback );
	}
	/// <summary>
	/// ログイン開始
	/// </summary>
	public static void StartBoot( NetworkManager.CompletedDelegate userCallback )
	{
		List<NwCmdBase> nextRequestList = new List<NwCmdBase>();
		NwAuthBase authClass = NetworkManager.Instance.Auth;

		// BOOT
		nextRequestList.Add( new NwCmdBoot( NetworkManager.Instance.Config.Stage ) );
		
		// Unlike StartLogin, boot is sent even if already booted, and no completion handler is
		// attached.
		NetworkManager.Instance.Request( nextRequestList , userCallback );
	}

	/// <summary>
	/// 引き継ぎ開始
	/// </summary>
	public static void StartTransfer( string transferId , NetworkManager.CompletedDelegate userCallback )
	{
		IsNewUser = false;
		NwAuthBase authClass = NetworkManager.Instance.Auth;
		authClass.TransferId = transferId;

		List<NwCmdBase> nextRequestList = new List<NwCmdBase>();
		// BOOT
		if( NetworkManager.Instance.IsBoot == false ){
			nextRequestList.Add( new NwCmdBoot( NetworkManager.Instance.Config.Stage ) );
		}
		// Transfer, token and login follow in this order whatever credentials are stored.
		nextRequestList.Add( new NwCmdTransfer() );
		nextRequestList.Add( new NwCmdToken() );
		nextRequestList.Add( new NwCmdLogin() );

		NetworkManager.Instance.RequestCompleted += TransferCompleted;
		NetworkManager.Instance.Request( nextRequestList , userCallback );
	}

	/// <summary> ログイン完了時 </summary>
	private static void LoginCompleted( NetworkManager.Result result )
	{
		// Passes device time and Auth.LoginTime to SetServerTime; skipped on error or when
		// CommonDataManager has no instance.
		if(result.Error == NetworkError.NoError && CommonDataManager.Instance != null)
		{
			CommonDataManager.Instance.m_UserData.SetServerTime(
				System.DateTime.Now,
				NetworkManager.Instance.Auth.LoginTime );
		}

		NetworkManager.Instance.RequestCompleted -= LoginCompleted;


		LHDebug.Log("LoginCompleted..." + result.Error );

	}
	/// <summary> 引き継ぎ完了時 </summary>
	private static void TransferCompleted( NetworkManager.Result result )
	{
		// On failure SetLoadDataToAuth is called instead of recording server time.
		if( result.Error != NetworkError.NoError ){
			NetworkManager.Instance.SetLoadDataToAuth();
		} else if (CommonDataManager.Instance != null)	{
			CommonDataManager.Instance.m_UserData.SetServerTime(
				System.DateTime.Now,
				NetworkManager.Instance.Auth.LoginTime );
		}

		NetworkManager.Instance.RequestCompleted -= TransferCompleted;

		LHDebug.Log("TransferCompleted..." + result.Error );

	}

	public static void StartUpdatePolicy( NetworkManager.CompletedDelegate userCallback )
	{
		List<NwCmdBase> nextRequestList = new List<NwCmdBase>();
		nextRequestList.Add( new NwCmdPolicyUpdate() );
		NetworkManager.Instance.Request( nextRequestList , userCallback );
	}

}
