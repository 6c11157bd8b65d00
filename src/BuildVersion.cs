/*
 * Returns a build-name suffix read from a JSON resource on the first call, then cached in static
 * fields shared by every instance.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class BuildVersion  
{
    private static bool isLoad = false;

    private static string versionString = string.Empty;   
    public override string ToString ()
    {
		if (isLoad) return versionString;


		TextAsset jString = Resources.Load ("JenkinsBuild") as TextAsset;
		if (jString) {//ビルドに含まれるならビルドの名前表示
			var dict = MiniJSON.Json.Deserialize(jString.text) as Dictionary<string, object>;
			if (dict.ContainsKey ("BuildId") && dict.ContainsKey ("BuildName")) {
				versionString = " (" + dict["BuildName"] + ")";
			} 
		}

		// Set even when the resource or keys are missing, so later calls return the empty string
		// without reloading.
		isLoad = true;

		return versionString;
    }

}
