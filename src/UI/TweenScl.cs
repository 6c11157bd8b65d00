/*
 * Scales the transform in a straight line from From to To over Sec seconds while StartTween is
 * set, and sets Fin when progress reaches 1.
 */
using UnityEngine;

public class TweenScl : MonoBehaviour {

	public Vector3 From;
	public Vector3 To;

	public float Sec = 3.0f;

	private float Bunshi = 0.0f;

	public bool StartTween = false;
	public bool ResetTween = false;
	public bool Fin = false;

	// Use this for initialization
	void Start ()
	{
		transform.localScale = From;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(StartTween == true )
		{
			transform.localScale = From + Vector3.Scale(To - From, new Vector3(Bunshi,Bunshi,Bunshi));
			Bunshi += Time.deltaTime / Sec;
			if(Bunshi >= 1.0f)
			{
				Bunshi = 1.0f;
				StartTween = false;
				Fin = true;
			}
		}
		// ResetTween only zeroes the progress; the scale does not change again until StartTween is
		// set.
		if(ResetTween)
		{
			Bunshi = 0.0f;
			ResetTween = false;
		}
	}

	public void Init(Vector3 from, Vector3 to, float sec)
	{
		From = from;
		To = to;

		Sec = sec;
		Bunshi = 0.0f;
		StartTween = true;
	}
}
