/*
 * Builds the path of the KPI log file inside the application data folder.
 */
using UnityEngine;

public class KpiConfig
{
	/// <summary>
	/// ログ出力時ファイル名
	/// </summary>
	public static string LogFileName
	{
		get { return Application.dataPath + "/Logs/KpiLog.txt"; }
	}
}
