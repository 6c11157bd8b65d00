/*
 * Reports tutorial progress to /tutorial/update/ as the integer post parameter progress, and on
 * reply stores that same value in Auth.TutorialProgress without reading the body. TutorialUpdate
 * shows the connection effect, sends the command, hides the effect in the callback, then runs the
 * success or failure action.
 */
using UnityEngine;

public class NwCmdTutorialUpdate : NwCmdBase
{
	/// <summary>
	/// Steps numbered 0 to 14; the numeric value is what gets posted, so renumbering changes what
	/// the server receives.
	/// </summary>
	public enum PROGRES{
		_0_TITLE_POLICY 			= 0,
		_1_TITLE_NAME_INPUT 		= 1,
		_2_OPNING_SCENARIO_START 	= 2,
		_3_IN_BATTALE 				= 3,
		_4_RESULT 					= 4,
		_5_END_SCENARIO_START 		= 5,
		_6_STAGE_SELECT_1 			= 6,
		_7_BATTLE_BOOST_SKILL_1 	= 7,
		_8_BATTLE_BOOST_SKILL_2 	= 8,
		_9_BATTLE_LVUP				= 9,
		_10_BATTLE_END				= 10,
		_11_GACHA_START				= 11,
		_12_DECK_EDIT				= 12,
		_13_DECK_EDIT_END			= 13,
		_END						= 14,
	}


	private int progress = 0;

	public NwCmdTutorialUpdate (PROGRES _progress)
	{
		urlData = new NwCmdBase.UrlData ("/tutorial/update/");
		progress = (int)_progress;
		Debug.LogWarning ("NwCmdTutorial " + _progress);
	}

	/// <summary>
	/// Takes the raw number as given, so values outside PROGRES are posted unchanged, and unlike
	/// the enum overload it logs nothing.
	/// </summary>
	public NwCmdTutorialUpdate (int _progress)
	{
		urlData = new NwCmdBase.UrlData ("/tutorial/update/");
		progress = _progress;
	}




	/// <summary>
	/// 要求情報格納
	/// </summary>
	protected override void AddPost ()
	{
		SetIntParam ("progress", progress);
	}

	/// <summary>
	/// 受信データ格納
	/// </summary>
	/// <param name="bytes"></param>
	/// <returns></returns>
	public override NetworkError Parse (byte[] bytes)
	{
		// Bytes are ignored and NoError is returned every time, so sending _12_DECK_EDIT stores 12
		// locally once Parse runs.
		NetworkManager.Instance.Auth.TutorialProgress = progress;
		Debug.Log ("---------------------------------------------------------------------------------");
		Debug.Log ("                 TutorialProgress " + NetworkManager.Instance.Auth.TutorialProgress);
		Debug.Log ("---------------------------------------------------------------------------------");
		return NetworkError.NoError;
	}



	/// <summary>
	/// /tutorial/update/通信
	/// </summary>
	public static void TutorialUpdate (PROGRES _progress , System.Action _funcOK =null, System.Action _funcBad = null)
	{
		LoadEffectManager.Instance.startConnect (0f);
		NwCmdTutorialUpdate CMD = new NwCmdTutorialUpdate(_progress);
		NetworkManager.Instance.Request (CMD, (result) => {                                                      
			LoadEffectManager.Instance.endConnect (null);
			//エラー判定
			if (result.Error == NetworkError.NoError) {
				if (_funcOK != null) {
					_funcOK ();
				}
			} else {
				//エラーダイアログ表示
				if (_funcBad != null) {
					_funcBad ();
				}
			} 
		});        
	}

}
