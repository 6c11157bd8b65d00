/// <summary>
/// Posts userId to "/friend/apply/" as "approval_user_id"; Parse ignores the reply bytes and always
/// returns NoError.
/// </summary>
public class NwCmdFriendApply : NwCmdBase
{
	private string userId;

	public NwCmdFriendApply(string userId)
	{
		urlData = new NwCmdBase.UrlData("/friend/apply/");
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
