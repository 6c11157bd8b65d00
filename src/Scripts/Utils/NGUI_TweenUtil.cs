/*
 * Restarts an NGUI UITweener from its beginning and plays it forward; the GameObject overload does
 * nothing for objects without one.
 */
using UnityEngine;

/// <summary>
/// NGUI Tween(Position)を補助するメソッドを持つクラス
/// </summary>
public class NGUI_TweenUtil
{
		public static void PlayForward (GameObject obj)
		{
				var tweenPosition = obj.GetComponent<UITweener> ();
				if (tweenPosition == null) {
						return;
				}
				PlayForward (tweenPosition);
		}

		public static void PlayForward (UITweener tweenPosition)
		{
				tweenPosition.ResetToBeginning ();
				tweenPosition.PlayForward ();
		}
}
