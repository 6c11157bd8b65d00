/// <summary>
/// Posts userId to "/friend/cancel/" under "approval_user_id" and reports NoError for any reply
/// without reading it.
/// </summary>
public class NwCmdFriendCancel : NwCmdBase
{
	private string userId;

	public NwCmdFriendCancel(string userId)
	{
		urlData = new NwCmdBase.UrlData("/friend/cancel/");
		this.userId = userId;
	}

	protected override void AddPost()
	{
		SetStrParam("approval_user_id", userId);
	}

	public override NetworkError Parse(byte[] bytes)
	{
		return NetworkError.NoError;
	}
}
