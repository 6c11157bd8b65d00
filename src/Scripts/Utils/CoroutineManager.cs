/*
 * Runs coroutines on one host object. The static Start gets the host through Host, which creates
 * one if none exists, and starts the routine on it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// コルーチン実行用のシングルトン
/// 非アクティブなオブジェクトからでもコルーチンを動かせる
/// </summary>
public class CoroutineManager : SingletonMonoBehaviour<CoroutineManager>
{
	/// <summary>
	/// シーンに無ければ、シーンをまたいで残るものを作る
	/// </summary>
	static CoroutineManager Host
	{
		get
		{
			// When Instance is null, a new object named after the type is created, kept across
			// scene loads, and given this component.
			CoroutineManager host = Instance;
			if (host == null)
			{
				var go = new GameObject(typeof(CoroutineManager).ToString());
				DontDestroyOnLoad(go);
				host = go.AddComponent<CoroutineManager>();
			}
			return host;
		}
	}

	public static Coroutine Start(IEnumerator routine)
	{
		return Host.Start_(routine);
	}

	public Coroutine Start_(IEnumerator routine)
	{
		return StartCoroutine(routine);
	}

	/// <summary>
	/// このマネージャーで動いているコルーチンを全て止める
	/// </summary>
	public void Stop_()
	{
		StopAllCoroutines();
	}
}
