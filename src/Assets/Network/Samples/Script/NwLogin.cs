/*
 * Runs each login flow as one batch on a shared request object: a public method prepares the auth
 * object, then Send starts the Run coroutine with a fixed command order. SetAuth and SetRequest
 * must both be called before any flow. Run waits until the request is idle, queues the commands,
 * starts the request, waits for IsDone and hands the request to the callback, which reads the
 * outcome from ErrorCode. Because the request stops at the first failing command, later commands
 * in a flow run only if earlier ones succeed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belvotia.Network
{
	/// <summary>
	/// ログインの流れ（新規・既存・引き継ぎ・引き継ぎID発行）を、渡された送受信で順に送る
	/// </summary>
	public class NwLogin : MonoBehaviour
	{
		private NwAuthBase m_Auth;
		private NwRequestBase m_Request;

		public void SetAuth(NwAuthBase auth)
		{
			m_Auth = auth;
		}

		public void SetRequest(NwRequestBase request)
		{
			m_Request = request;
		}

		/// <summary>
		/// entryでユーザーを作ってログイン
		/// </summary>
		public void LoginAsNewUser(Action<NwRequestBase> completed)
		{
			// Does not call SetUser, so whatever the auth object already holds is left in place.
			Send(completed, new NwCmdEntry(), new NwCmdLogin());
		}

		public void LoginAsExistingUser(string userId, string password, Action<NwRequestBase> completed)
		{
			SetUser(userId, password);
			Send(completed, new NwCmdToken(), new NwCmdLogin());
		}

		/// <summary>
		/// 引き継ぎIDで端末を移してログイン
		/// </summary>
		public void LoginAsTransferUser(string userId, string password, string transferId, Action<NwRequestBase> completed)
		{
			SetUser(userId, password);
			m_Auth.TransferId = transferId;
			// The transfer ID goes first, so a rejected ID stops the batch before token and login.
			Send(completed, new NwCmdTransfer(), new NwCmdToken(), new NwCmdLogin());
		}

		/// <summary>
		/// ログインして引き継ぎIDを発行する
		/// </summary>
		public void MakeTransferId(string userId, string password, Action<NwRequestBase> completed)
		{
			SetUser(userId, password);
			// The transfer ID is requested only after token and login have gone through in the
			// same batch.
			Send(completed, new NwCmdToken(), new NwCmdLogin(), new NwCmdMakeTransfer());
		}

		private void SetUser(string userId, string password)
		{
			m_Auth.UserId = userId;
			m_Auth.UserPassword = password;
			// Clears token and session so nothing from an earlier login carries into the new
			// sequence.
			m_Auth.Token = string.Empty;
			m_Auth.ClearSessionId();
		}

		private void Send(Action<NwRequestBase> completed, params NwCmdBase[] cmds)
		{
			StartCoroutine(Run(completed, cmds));
		}

		private IEnumerator Run(Action<NwRequestBase> completed, NwCmdBase[] cmds)
		{
			// Waits out any running batch, because calling Request while busy would start a second
			// send on the same object.
			while (m_Request.IsBusy)
				yield return null;
			foreach (NwCmdBase cmd in cmds)
				m_Request.AddCmd(cmd);
			m_Request.Request();
			while (!m_Request.IsDone)
				yield return null;
			// Also called when a command failed; completed may be null.
			if (completed != null)
				completed(m_Request);
		}
	}
}
