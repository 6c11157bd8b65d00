using UnityEngine;
using System.Collections;
using System;

public static class ExtendTransform {

	/// <summary>
	/// Unclamped interpolation: a t above 1 goes past `to`. The loops below can pass t/time
	/// slightly over 1 on their last frame (time 1, t 1.02 gives 102% of the way), then snap to the
	/// target.
	/// </summary>
	static Vector3 Lerp(Vector3 from, Vector3 to, float t){
		return from+(to-from)*t;
	}

	static float Lerp(float from, float to, float t){
		return from+(to-from)*t;
	}

	/// <summary>
	/// オブジェクトを to の座標まで time だけかけて移動させます
	/// </summary>
	/// <param name="transform"></param>
	/// <param name="to">Destination Position</param>
	/// <param name="time">Time.</param>
	public static IEnumerator MoveTo (this Transform transform, Vector3 to, float time, Action endEvent=null) {
		float t = 0;
		Vector3 from = transform.position;
		// A time of 0 or less skips the loop and jumps straight to `to`, so t/time never divides
		// by zero.
		while (t < time){
			t += Time.deltaTime;
			transform.position = Lerp(from,to,t/time);
			yield return null;
		}
		// Snaps to the exact target, because the last frame's lerp may have overshot.
		transform.position = to;
		if(endEvent!=null)endEvent();
	}
	
	/// <summary>
	/// オブジェクトを X 座標方向に to まで time だけかけて移動させます
	/// </summary>
	/// <param name="transform"></param>
	/// <param name="to">Destination Position</param>
	/// <param name="time">Time.</param>
	public static IEnumerator MoveToX (this Transform transform, float to, float time) {
		float t = 0;
		float from = transform.position.x;
		while (t < time){
			t += Time.deltaTime;
			transform.SetPosX( Lerp(from,to,t/time) );
			yield return null;
		}
		transform.SetPosX(to);
	}

	/// <summary>
	/// オブジェクトを Y 座標方向に to まで time だけかけて移動させます
	/// </summary>
	/// <param name="transform"></param>
	/// <param name="to">Destination Position</param>
	/// <param name="time">Time.</param>
	public static IEnumerator MoveToY (this Transform transform, float to, float time) {
		float t = 0;
		float from = transform.position.y;
		while (t < time){
			t += Time.deltaTime;
			transform.SetPosY( Lerp(from,to,t/time) );
			yield return null;
		}
		transform.SetPosY(to);
	}
	
	/// <summary>
	/// オブジェクトを Z 座標方向に to まで time だけかけて移動させます
	/// </summary>
	/// <param name="transform"></param>
	/// <param name="to">Destination Position</param>
	/// <param name="time">Time.</param>
	public static IEnumerator MoveToZ (this Transform transform, float to, float time) {
		float t = 0;
		float from = transform.position.z;
		while (t < time){
			t += Time.deltaTime;
			transform.SetPosZ( Lerp(from,to,t/time) );
			yield return null;
		}
		transform.SetPosZ(to);
	}
	
	/// <summary>
	/// オブジェクトを to の座標まで AnimationCurveに従って動かします
	/// </summary>
	/// <param name="transform"></param>
	/// <param name="to">Destination Position</param>
	/// <param name="curve">Curve.</param>
	public static IEnumerator MoveTo (this Transform transform, Vector3 to, AnimationCurve curve, float scale_time=1) {
		float t = 0;
		Vector3 from = transform.position;
		// The duration is the time of the curve's last key, and an empty curve fails on index -1.
		// The curve is evaluated at raw elapsed time, so its value 0 means `from` and 1 means
		// `to`.
		float time = curve[curve.length-1].time;
		while (t < time){
			// scale_time speeds up playback: with a last key at 1 and scale_time 10, the move ends
			// after about 0.1 s.
			t += Time.deltaTime*scale_time;
			transform.position = Lerp(from,to,curve.Evaluate(t));
			yield return null;
		}
		transform.position = to;
	}
	
	/// <summary>
	/// オブジェクトを X 座標方向に to まで AnimationCurveに従って動かします
	/// </summary>
	/// <param name="transform"></param>
	/// <param name="to">Destination Position</param>
	/// <param name="curve">Curve.</param>
	public static IEnumerator MoveToX (this Transform transform, float to, AnimationCurve curve, float scale_time=1) {
		float t = 0;
		float from = transform.position.x;
		float time = curve[curve.length-1].time;
		while (t < time){
			t += Time.deltaTime*scale_time;
			transform.SetPosX( Lerp(from,to,curve.Evaluate(t)) );
			yield return null;
		}
		transform.SetPosX(to);
	}

	/// <summary>
	/// オブジェクトを Y 座標方向に to まで AnimationCurveに従って動かします
	/// </summary>
	/// <param name="transform"></param>
	/// <param name="to">Destination Position</param>
	/// <param name="curve">Curve.</param>
	public static IEnumerator MoveToY (this Transform transform, float to, AnimationCurve curve, float scale_time=1) {
		float t = 0;
		float from = transform.position.y;
		float time = curve[curve.length-1].time;
		while (t < time){
			t += Time.deltaTime*scale_time;
			transform.SetPosY( Lerp(from,to,curve.Evaluate(t)) );
			yield return null;
		}
		transform.SetPosY(to);
	}
	
	/// <summary>
	/// オブジェクトを Z 座標方向に to まで AnimationCurveに従って動かします
	/// </summary>
	/// <param name="transform"></param>
	/// <param name="to">Destination Position</param>
	/// <param name="curve">Curve.</param>
	public static IEnumerator MoveToZ (this Transform transform, float to, AnimationCurve curve, float scale_time=1) {
		float t = 0;
		float from = transform.position.z;
		float time = curve[curve.length-1].time;
		while (t < time){
			t += Time.deltaTime*scale_time;
			transform.SetPosZ( Lerp(from,to,curve.Evaluate(t)) );
			yield return null;
		}
		transform.SetPosZ(to);
	}


	/// <summary>
	/// オブジェクトをローカル Y 座標方向に to まで time だけかけて移動させます
	/// </summary>
	/// <param name="transform"></param>
	/// <param name="to">localPosition to Set</param>
	/// <param name="time">Solve time</param>
	public static IEnumerator MoveToLocalY (this Transform transform, float to, float time) {
		float t = 0;
		float from = transform.localPosition.y;
		while (t < time){
			t += Time.deltaTime;
			transform.SetLocalPosY( Lerp(from,to,t/time) );
			yield return null;
		}
		transform.SetLocalPosY(to);
	}

	public static IEnumerator LocalRotationOnZ(this Transform transform, float rotation, float time){
		float t = 0;
		float from = transform.localEulerAngles.z;
		// The rotation is relative to the current angle. localEulerAngles.z is read back in
		// 0..360, so 350 plus 20 lerps up to 370 rather than wrapping to 10.
		float to = from + rotation;
		while (t < time){
			t += Time.deltaTime;
			transform.SetLocalRotationZ( Lerp(from,to,t/time) );
			yield return null;
		}
		transform.SetLocalRotationZ(to);
	}

	/// <summary>
	/// Shakes the x.
	/// </summary>
	/// <returns>The x.</returns>
	/// <param name="transform">Transform.</param>
	/// <param name="size">オブジェクトの座標をずらす幅</param>
	/// <param name="speed">揺れの速さ</param>
    public static IEnumerator ShakeX(this Transform transform,float size,float speed,float time = 1f){
		float t = 0;
        float _base = transform.position.x;

		while (t < time){
			t += Time.deltaTime;
            // A sine offset around the start x. One period lasts 2π/speed seconds, so speed 20
            // gives about 0.31 s.
            float val = _base+Mathf.Sin(t * speed) * size;
            transform.SetPosX(val);
			yield return null;
		}

        // Restores the starting x rather than leaving the last sine offset.
        transform.SetPosX(_base);
	}
	
	/// <summary>
	/// Shakes the y.
	/// </summary>
	/// <returns>The y.</returns>
	/// <param name="transform">Transform.</param>
	/// <param name="size">オブジェクトの座標をずらす幅</param>
	/// <param name="speed">揺れの速さ</param>
	public static IEnumerator ShakeY(this Transform transform,float size,float speed,float time = 1f){
		float t = 0;
		float _base = transform.position.y;
		
		while (t < time){
			t += Time.deltaTime;
			float val = _base+Mathf.Sin(t * speed) * size;
			transform.SetPosY(val);
			yield return null;
		}
		
		transform.SetPosY(_base);
	}

	/// <summary>
	/// 線形(等速)でscaleを変形します
	/// </summary>
	/// <returns>The scale down.</returns>
	/// <param name="transform">Transform.</param>
	/// <param name="time">かかる時間</param>
	public static IEnumerator LocalScaleDown(this Transform transform,float time){
		float t = 0;
        Vector3 from = transform.localScale;
        Vector3 to = Vector3.zero;
		// There is no final assignment after the loop, so the scale keeps the last frame's value.
		// With t/time past 1, that value lies slightly beyond zero.
		while (t < time){
			t += Time.deltaTime;
            transform.localScale = Lerp(from,to,t/time);
			yield return null;
		}
	}

	/// <summary>
	/// AnimationCurveでscaleを変形します。
	/// </summary>
	/// <returns>The scale down.</returns>
	/// <param name="transform">Transform.</param>
	/// <param name="time">時間</param>
	public static IEnumerator LocalScaleDown(this Transform transform,float time,AnimationCurve curve){
		float t = 0;
        Vector3 from = transform.localScale;
		Vector3 to = Vector3.zero;
		while (t < time){
			t += Time.deltaTime;
            // The curve is sampled at the normalised t/time (0..1), unlike the MoveTo curve
            // overloads, which use raw seconds.
            transform.localScale = Lerp(from, to, curve.Evaluate(t/time));
			yield return null;
		}
	}

	/// <summary>
	/// 引数のオブジェクトの子をすべて返します
	/// </summary>
	/// <returns>The children.</returns>
	/// <param name="transform">Transform.</param>
	public static Transform[] GetChildren(this Transform transform){
		// Children are returned in sibling-index order, and a transform with no children gives an
		// empty array.
		Transform[] child = new Transform[transform.childCount];
		for(int i=0;i<child.Length;i++){
		    child[i] = transform.GetChild(i);
		}
		return child;
	}
}
