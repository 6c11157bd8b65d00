/*
 * Sends queued commands one by one over HTTP on the owner's coroutines. AddCmd queues; Request
 * resets the status fields and starts Send, which takes a copy of the queue and empties it, so
 * commands added meanwhile wait for the next Request. For each command, CreateHTTPRequest calls
 * back into CreateRequest and AddHeader to set the URL, form and headers; then the WWW runs,
 * Receive checks it, and Finish gets the outcome. The first error stops the batch and is stored in
 * ErrorCode and ErrorMessage. IsBusy and IsDone change together at the end, whether the batch
 * succeeded or not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 溜めたコマンドを順に送るHTTPの送受信
/// 応答の結果コードはヘッダーresult、本文の署名はヘッダーhash（HMAC-SHA256）で届く
/// </summary>
public class NwRequestBase
{
	private MonoBehaviour m_Owner;
	private List<NwCmdBase> m_Cmds = new List<NwCmdBase>();
	private string m_Url;
	private WWWForm m_Form;
	private Dictionary<string, string> m_Headers = new Dictionary<string, string>();

	public bool IsBusy { get; private set; }
	public bool IsDone { get; private set; }
	public NetworkError ErrorCode { get; private set; }
	public string ErrorMessage { get; private set; }
	public string HttpMessage { get; private set; }
	public string ApiCheckerMessage { get; private set; }

	/// <summary>
	/// ownerのコルーチンで送受信する
	/// </summary>
	public NwRequestBase(MonoBehaviour owner)
	{
		m_Owner = owner;
	}

	public void AddCmd(NwCmdBase cmd)
	{
		m_Cmds.Add(cmd);
	}

	public void CreateRequest(string url)
	{
		CreateRequest(url, null);
	}

	public void CreateRequest(string url, WWWForm form)
	{
		m_Url = url;
		m_Form = form;
		// Headers are cleared here, so each command starts with only the headers it adds itself.
		m_Headers.Clear();
	}

	public void AddHeader(string name, string value)
	{
		m_Headers[name] = value;
	}

	public void Request()
	{
		IsBusy = true;
		IsDone = false;
		ErrorCode = NetworkError.NoError;
		ErrorMessage = string.Empty;
		HttpMessage = string.Empty;
		ApiCheckerMessage = string.Empty;
		m_Owner.StartCoroutine(Send());
	}

	private IEnumerator Send()
	{
		List<NwCmdBase> cmds = new List<NwCmdBase>(m_Cmds);
		m_Cmds.Clear();
		foreach (NwCmdBase cmd in cmds)
		{
			// 直前に作る（前のコマンドで得たトークンなどを使うため）
			cmd.ExecCmd();
			cmd.StartConnect();
			NetworkError error = cmd.CreateHTTPRequest(this);
			if (error == NetworkError.NoError)
			{
				// With no form, an empty byte array is sent as the body.
				WWW www = new WWW(m_Url, m_Form != null ? m_Form.data : new byte[0], m_Headers);
				yield return www;
				error = Receive(cmd, www);
			}
			// Finish runs for failed commands too, before the loop stops.
			cmd.Finish(error);
			if (error != NetworkError.NoError)
			{
				ErrorCode = error;
				ErrorMessage = cmd.ErrorMessage;
				break;
			}
		}
		IsBusy = false;
		IsDone = true;
	}

	private NetworkError Receive(NwCmdBase cmd, WWW www)
	{
		string result;
		if (!string.IsNullOrEmpty(www.error) || !www.responseHeaders.TryGetValue("RESULT", out result))
		{
			HttpMessage = www.error;
			NwLogger.WriteLog("http error: " + www.error, true);
			// A transport error or a missing RESULT header fails here; an error text containing
			// "timed out" gives Timeout, anything else gives NotConnected.
			return www.error != null && www.error.Contains("timed out") ? NetworkError.Timeout : NetworkError.NotConnected;
		}
		string hash;
		www.responseHeaders.TryGetValue("HASH", out hash);
		// The body is accepted if the HASH header matches either the session-key hash or the
		// fixed-key hash; a missing header leaves hash null.
		if (hash != cmd.CreateResponseHash(www.bytes) && hash != cmd.CreateResponseHashByFixedKey(www.bytes))
		{
			HttpMessage = "response hash mismatch";
			NwLogger.WriteLog(HttpMessage, true);
			return NetworkError.ParseError;
		}
		HttpResponse response = new HttpResponse(int.Parse(result), www.text, www.bytes);
		// The result code is the parsed RESULT header, and the final error comes from the
		// NetworkSetting parser.
		return SingletonMonoBehaviour<NetworkSetting>.Instance.Parse.Parse(cmd, response);
	}
}
