/*
 * On Start, initializes StageManager and logs each next wave while IsNextWave reports more.
 */
using UnityEngine;

public class DemoGetStage : MonoBehaviour {

	public StageData stageDatas = null;

	// Use this for initialization
	void Start () {
		
		SingletonMonoBehaviour<StageManager>.Instance.Init();

		while(SingletonMonoBehaviour<StageManager>.Instance.IsNextWave())
		{
			Debug.Log(SingletonMonoBehaviour<StageManager>.Instance.GetNextWave());
		}

	}
}
