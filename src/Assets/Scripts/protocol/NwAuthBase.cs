/// <summary>
/// 認証情報（ユーザー・セッション・端末）
/// </summary>
public class NwAuthBase
{
	public string UserId { get; set; }
	public string UserPassword { get; set; }
	public string Token { get; set; }
	public string SessionId { get; set; }
	public string TransferId { get; set; }
	public string TerminalId { get; set; }
	public string DeviceName { get; set; }
	public string UserAgent { get; set; }
	public string UserName { get; set; }
	public string LoginTime { get; set; }
	public string UserPolicyURL { get; set; }
	public int DataVersion { get; set; }
	public int TutorialProgress { get; set; }
	public int TutorialRevProgress { get; set; }
	public int UserPolicyVersion { get; set; }

	public NwAuthBase()
	{
		// Every string starts empty rather than null, so callers can compare or concatenate
		// without null checks; the int fields start at 0.
		UserId = string.Empty;
		UserPassword = string.Empty;
		Token = string.Empty;
		SessionId = string.Empty;
		TransferId = string.Empty;
		TerminalId = string.Empty;
		DeviceName = string.Empty;
		UserAgent = string.Empty;
		UserName = string.Empty;
		LoginTime = string.Empty;
		UserPolicyURL = string.Empty;
	}

	/// <summary>
	/// 空と"0"（空きの印）は無効
	/// </summary>
	public bool IsValidUserId(string userId)
	{
		// Null, "" and "0" give false; "12" gives true.
		return !string.IsNullOrEmpty(userId) && userId != "0";
	}

	public void ClearSessionId()
	{
		// NwLogin clears this before each login so that no session from an earlier user is sent.
		SessionId = string.Empty;
	}
}
