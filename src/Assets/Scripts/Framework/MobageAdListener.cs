using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A component kept across scene loads. It sends the launch event and a session start once the
/// network manager is ready, and sends a resume event after each return from pause. Every frame it
/// also feeds wall-clock time to KpiWave.Tick, except while the app is suspended. A resume waits
/// until the launch has been sent, and a new resume is not started while one is still pending.
/// </summary>
public class MobageAdListener : SingletonMonoBehaviour<MobageAdListener>
{
	private bool isSuspend = false;
	private DateTime date;
	private bool isLaunch = false;
	private bool isPendingResume;

	// Use this for initialization
	void Awake()
	{
		MobageAdSDK.AddLog("Awake...", true);
		StartCoroutine(SendLaunchEvent());
		DontDestroyOnLoad(gameObject);
		date = DateTime.Now;
	}

	IEnumerator SendLaunchEvent()
	{
		while (SingletonMonoBehaviour<NetworkManager>.Instance == null)
		{
			yield return null;
		}
		while (SingletonMonoBehaviour<NetworkManager>.Instance.IsReady == false)
		{
			yield return null;
		}

		MobageAdSDK.SendLaunchEvent(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.UserId);
		FoxPlugin.sendStartSession();
		isLaunch = true;
	}

	IEnumerator SendResumeEvent()
	{
		isPendingResume = true;
		while (isLaunch == false)
		{
			yield return null;
		}

		MobageAdSDK.SendResumeEvent(null);
		FoxPlugin.sendStartSession();
		isPendingResume = false;
	}

	void Update()
	{
		DateTime date_last = date;
		date = DateTime.Now;

		if (isSuspend == false)
		{
			KpiWave.Tick((float)date.Subtract(date_last).TotalMilliseconds / 1000.0f);
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == true)
		{
			isSuspend = true;
		}
		else
		{
			isSuspend = false;
			// Restarts the frame clock, so the time spent suspended is not added to the wave's
			// play time.
			date = DateTime.Now;
			if (isPendingResume == false)
			{
				StartCoroutine(SendResumeEvent());
			}
		}
	}
}
