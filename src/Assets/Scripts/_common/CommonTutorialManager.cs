/*
 * Holds two static tutorial fields. SetTutorialMode and UnSetTutorial have empty bodies, so
 * calling them changes no state.
 */
using UnityEngine;

public class CommonTutorialManager : SingletonMonoBehaviour<CommonTutorialManager>
{
	public static bool isGameTutorial;
	public static int inGameTutorialStageIndex = 0;
	
	//======================================================================
	//	チュートリアル状況 処理
	//======================================================================
	public void SetTutorialMode(string text)
	{
	}
	
	public static void UnSetTutorial()
	{
	}
}
