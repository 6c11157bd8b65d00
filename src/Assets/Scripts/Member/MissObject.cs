/*
 * Hides its sprite at start. Show makes it visible, scales it along curveStart at 1.5 times speed,
 * waits 1.5 seconds and hides it again.
 */
using UnityEngine;
using System.Collections;

public class MissObject : MonoBehaviour {
	private	const float timeScale = 1.5f;

	public AnimationCurve	curveStart;
	public AnimationCurve	curveStay;

	// Use this for initialization
	public IEnumerator Start ()
	{
		GetComponent<SpriteRenderer>().enabled = false;
		yield return null;
	}
	
	public void Show()
	{
		StartCoroutine(_Show());
	}
	private IEnumerator _Show()
	{
		float	time = 0.0f;
		GetComponent<SpriteRenderer>().enabled = true;
		// curveStart needs at least one key, or indexing length-1 fails.
		while(time < curveStart[curveStart.length-1].time)
		{
			transform.localScale = Vector3.one * curveStart.Evaluate(time);
			time += Time.deltaTime * timeScale;
			yield return null;
		}

		yield return new WaitForSeconds(timeScale);
		
		GetComponent<SpriteRenderer>().enabled = false;
	}
}
