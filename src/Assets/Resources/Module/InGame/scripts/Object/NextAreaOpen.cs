/*
 * Shows the next area's name and swings the panel into view around Y, then waits for a press
 * before finishing.
 */
using UnityEngine;
using System.Collections;

public class NextAreaOpen : MonoBehaviour {

	public AnimationCurve	m_AnimCurve;
	public TextMesh m_NextAreaName;

	// Use this for initialization
	void Start () {
	}

	void Updata()
	{
	}

	void Init()
	{
	}


	public IEnumerator Appear()
	{

		DungeonMaster.Param  data	= SingletonMonoBehaviour<DungeonManager>.Instance.nextDungeonData;
		m_NextAreaName.text = data.Name;

		float	timeScale		= 3.5f;
		float	t				= 0;
		float	time			= m_AnimCurve[m_AnimCurve.length-1].time;
		while( t < time) {
			t += Time.deltaTime * timeScale;
			// The angle is (curve - 1) × 90, so a curve value of 0 gives -90° and a value of 1
			// gives 0°. t advances at 3.5 times real time.
			transform.SetLocalRotationY((  -1+m_AnimCurve.Evaluate( t ) ) * 90);
			yield return null;
		}

		while( !UITouchManager.GetMouseButton(0) ) {
			yield return null;
		}

		yield break;
	}
}
