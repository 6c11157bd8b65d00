/*
 * Holds a curve-driven cutout effect. Start passes the serialized blackBoard to Play, and the
 * ScaleAnimation coroutine animates the sprite material's _Radius and the sprite's alpha from two
 * curves.
 */
using UnityEngine;
using System.Collections;

public class Effect_CutoutBlackBoard : MonoBehaviour {

	[SerializeField]
	AnimationCurveCustom curve;
	[SerializeField]
	GameObject blackBoard;

	void Start()
	{
		Play(blackBoard);
	}

	public void Play(GameObject blackBoardCutout)
	{
	}


	IEnumerator ScaleAnimation( GameObject blackBoardCutout, AnimationCurveCustom curve, float r_start, float r_final)
	{
		SpriteRenderer renderer = blackBoardCutout.GetComponent<SpriteRenderer>();
		blackBoardCutout.SetActive(true);
		AnimationCurve curve_size = curve.curve;
		AnimationCurve curve_alpha = curve.curve2;
		float scale_time = curve.scale_time;
		
		
		float t = 0f;
		// Time advances by deltaTime times scale_time until the size curve's last key. The curve
		// value blends r_start to r_final, so 0.5 between 0 and 2 gives a radius of 1.
		float timelen = curve_size[curve_size.length - 1].time;
		while(t < timelen)
		{
			t += Time.deltaTime * scale_time;
			float val = curve_size.Evaluate(t);
			val =  Mathf.Lerp(r_start, r_final, val);
			renderer.material.SetFloat("_Radius", val);

			float val_alpha = curve_alpha.Evaluate(t);
			var c = renderer.color;
			c.a = val_alpha;
			renderer.color = c;

			yield return null;
		}
		
		// Pins the final radius, then waits 1.2 seconds before hiding the object.
		renderer.material.SetFloat("_Radius", r_final);
		yield return new WaitForSeconds(1.2f);
		blackBoardCutout.SetActive(false);
	}
}
