/*
 * Lazily loads and caches the InGameSettings Resources asset; a failed load logs an error and is
 * retried on the next call.
 */
using UnityEngine;
using Settings;

public class InGameSettingsManager {

	static InGameSettings instance;

	public static InGameSettings GetInstance(){
		if(instance == null) {
			instance = Resources.Load<InGameSettings>("InGameSettings");
			if(instance == null) {
				Debug.LogError("InGameSettings ロードに失敗");
			}
		}
		return instance;
	}


}
