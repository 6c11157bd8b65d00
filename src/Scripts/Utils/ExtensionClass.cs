/*
 * Extension methods that change one axis of a Transform's position, local position, local scale or
 * local Euler rotation and keep the other axes. Also holds a coroutine that moves the local
 * position over time.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Transformの座標・回転・拡縮を一要素だけ変える拡張
/// </summary>
public static class ExtensionClass
{
	public static void SetPosX(this Transform transform, float x)
	{
		// position returns a copy of the Vector3, so the axis is changed on that copy and then
		// written back. Assigning transform.position.x directly does not compile.
		Vector3 pos = transform.position;
		pos.x = x;
		transform.position = pos;
	}

	public static void SetPosY(this Transform transform, float y)
	{
		Vector3 pos = transform.position;
		pos.y = y;
		transform.position = pos;
	}

	public static void SetPosZ(this Transform transform, float z)
	{
		Vector3 pos = transform.position;
		pos.z = z;
		transform.position = pos;
	}

	public static void SetLocalPosX(this Transform transform, float x)
	{
		Vector3 pos = transform.localPosition;
		pos.x = x;
		transform.localPosition = pos;
	}

	public static void SetLocalPosY(this Transform transform, float y)
	{
		Vector3 pos = transform.localPosition;
		pos.y = y;
		transform.localPosition = pos;
	}

	public static void SetLocalScaleX(this Transform transform, float x)
	{
		Vector3 scale = transform.localScale;
		scale.x = x;
		transform.localScale = scale;
	}

	public static void SetLocalScaleY(this Transform transform, float y)
	{
		Vector3 scale = transform.localScale;
		scale.y = y;
		transform.localScale = scale;
	}

	public static void SetLocalScaleZ(this Transform transform, float z)
	{
		Vector3 scale = transform.localScale;
		scale.z = z;
		transform.localScale = scale;
	}

	public static void SetLocalRotationY(this Transform transform, float y)
	{
		// The Euler angles are rebuilt from the stored rotation, so the axes left unchanged can
		// come back as equal but different numbers, such as 350 instead of -10.
		Vector3 angles = transform.localEulerAngles;
		angles.y = y;
		transform.localEulerAngles = angles;
	}

	public static void SetLocalRotationZ(this Transform transform, float z)
	{
		Vector3 angles = transform.localEulerAngles;
		angles.z = z;
		transform.localEulerAngles = angles;
	}

	/// <summary>
	/// time秒（ゲーム時間）で一定の速さでローカル座標toへ動かす
	/// </summary>
	public static IEnumerator MoveToLocal(this Transform transform, Vector3 to, float time)
	{
		Vector3 from = transform.localPosition;
		float t = 0f;
		// Each frame sets the position at fraction t/time, then adds that frame's delta time. With
		// time 1 at 60 frames a second, the fraction rises by about 0.017 per frame. A time of
		// zero or less skips the loop entirely.
		while (t < time)
		{
			transform.localPosition = Vector3.Lerp(from, to, t / time);
			t += Time.deltaTime;
			yield return null;
		}
		// The fraction on the last frame can stop short of 1, so the end point is set exactly
		// here.
		transform.localPosition = to;
	}
}
