/*
 * Serializable data holding two AnimationCurves plus three time and three amplitude scale factors,
 * all defaulting to 1; none is applied here.
 */
using UnityEngine;

[System.Serializable]
public class AnimationCurveCustom //反動等に使うAnimationCurveにスケーリング機能をのっけたやつ
{
	public AnimationCurve curve;
	public AnimationCurve curve2;

	public float scale_time = 1.0f;
	public float scale_time2 = 1.0f;
	public float scale_time3 = 1.0f;
	public float scale_amp = 1.0f;
	public float scale_amp2 = 1.0f;
	public float scale_amp3 = 1.0f;

}
