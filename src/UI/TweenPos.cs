/*
 * Moves the local position in a straight line from From to To over Sec seconds, after a wait of
 * Delay seconds. It can run a callback at the end. Bunshi is the progress fraction. Init resets
 * the progress, the delay timer and Fin, and sets StartTween.
 */
using UnityEngine;
using System;

public class TweenPos : MonoBehaviour {

	public Vector3 From = new Vector3();
	public Vector3 To	= new Vector3();

	private float Bunshi = 0.0f;
	public float Sec = 3.0f;

	public bool StartTween = false;
	public bool ResetTween = false;
	public bool Fin = false;

	public float Delay = 0.0f;
	float		DelayTime = 0.0f;

	Action	Event = null;

	// Use this for initialization
	void Start ()
	{
		transform.position = From;
	}

	// Update is called once per frame
	void Update ()
	{
		// The position is applied before progress advances, so each frame shows the previous
		// frame's fraction; with Sec 3 at 60 frames per second it grows by about 0.0056 per frame.
		transform.localPosition = From + Vector3.Scale(To - From, new Vector3(Bunshi,Bunshi,Bunshi));

		//移動が終了していないなら
		if(Fin == false)
		{
			if(Delay <= DelayTime)
			{
				Bunshi += Time.deltaTime / Sec;
				// Clamping to 1, setting Fin and running the callback happen only while StartTween
				// is set.
				if(StartTween && Bunshi >= 1.0f)
				{
					Bunshi = 1.0f;
					StartTween = false;
					Fin = true;
					//デリゲートでの終了処理を呼び出し
					if(Event != null)
					{
						Event();
					}
				}
			}
			else
			{
				DelayTime+=Time.deltaTime;
			}
		}
		if(ResetTween)
		{
			Bunshi = 0.0f;
			ResetTween = false;
		}
	}

	public void Init(Vector3 from, Vector3 to, float sec, float delay,Action endEvent = null)
	{
		From	= from;
		To		= to;
		Sec		= sec;
		Delay	= delay;
		Event	= endEvent;

		DelayTime	= 0.0f;
		Bunshi		= 0.0f;
		Fin			= false;
		StartTween	= true;
	}
}
