/*
 * Handles /login/. AddPost sends the password, encrypted with the current token, as the "pwd" form
 * field, alongside uid, client version and device headers but no session header, and the hash is
 * signed with the token. On success the reply fills session, tutorial, login time and policy
 * fields on the auth object. It also copies code-input and tutorial flags into CommonDataManager
 * when that singleton exists. A positive _03 instead returns LoginAccountStop and stores nothing.
 */
using MsgPack;

public class NwCmdLogin : NwCmdBase
{
	public class OutParam
	{
		public string _00; //"sid"
		public int _01; //"TutorialProgress"
		public string _02; //"LoginTime"
		public int _03; //"irregularNumber"
		public int _04; //"policyVersion"
		public string _05; //"policyUrl"
		public int _06; //"code_input_active"
		public int[] _07; //"tutorial_progress"
	}

	public NwCmdLogin()
	{
		urlData = new UrlData( "/login/" );
	}

	protected override void AddHkeys()
	{
		hkeys.Clear();

		hkeys.Add( "uid" );
		hkeys.Add( "cver" );
		hkeys.Add( "atime" );
		hkeys.Add( "device" );
		hkeys.Add( "User-Agent" );
		hkeys.Add( "apstage" );
	}

	protected override void AddPost()
	{
		string strPwd = EncryptByToken( authClass.UserPassword );
		SetStrParam( "pwd", strPwd );
	}

	public override NetworkError Parse( byte[] bytes )
	{
		return Result( parserClass.ToObject<NwParseBase.Result<NwCmdLogin.OutParam>>( bytes ) );
	}

	public override NetworkError Parse(string text )
	{
		LitJson.JsonData jsonData;
		jsonData = parserClass.ToObject<LitJson.JsonData>( text );
		if( jsonData != null ) {
			NwParseBase.Result<NwCmdLogin.OutParam> result = new NwParseBase.Result<NwCmdLogin.OutParam>();

			result.data._00 = (string) jsonData["data"]["_00"];
			result.data._01 = (int) jsonData["data"]["_01"];
			result.data._02 = (string) jsonData["data"]["_02"];
			result.data._03 = (int) jsonData["data"]["_03"];
			result.data._04 = (int) jsonData["data"]["_04"];
			result.data._05 = (string) jsonData["data"]["_05"];
			result.data._06 = (int) jsonData["data"]["_06"];

			return Result(result);
		}
		return Result(null);
	}

	private NetworkError Result( NwParseBase.Result<NwCmdLogin.OutParam> result )
	{
		NwLogger.WriteLog( "==== Result ====" );

		NetworkError ret = NetworkError.NoError;

		if( result != null )
		{
			// Any irregularNumber above zero stops here before any auth state is written, so the
			// previously stored session and tutorial values stay in place.
			if( result.data._03 > 0 )  //"irregularNumber"
			{
				ret = NetworkError.LoginAccountStop;
			}
			else
			{
				// The session id arrives encrypted and is decrypted with the fixed key, not with
				// the token.
				authClass.SessionId = DecryptByFixed( result.data._00 ); //"sid"
				authClass.TutorialProgress = result.data._01; //"TutorialProgress"
				// Reverse tutorial progress restarts at 0 on every successful login.
				authClass.TutorialRevProgress = 0;
				authClass.LoginTime = result.data._02; //"LoginTime"
				authClass.UserPolicyVersion = result.data._04; //"policyVersion"
				authClass.UserPolicyURL = result.data._05; //"policyUrl"

				if (SingletonMonoBehaviour<CommonDataManager>.Instance != null)
				{
					// Code input counts as active unless _06 is exactly 1, so both 0 and 2 enable
					// it.
					SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.m_CodeInputActive = (result.data._06 != 1);
					// The tutorial flags are replaced by a fresh copy only when the reply has a
					// non-empty array; a null or empty array leaves the existing flags untouched.
					if (result.data._07 != null && result.data._07.Length > 0)
					{
						SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_TutorialFlags = new int[result.data._07.Length];
						for (int i = 0; i < result.data._07.Length; i++)
						{
							SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_TutorialFlags[i] = result.data._07[i];
						}
					}
				}
			}
		}
		else
		{
			ret = NetworkError.ParseError;
		}

		return ret;
	}
}
