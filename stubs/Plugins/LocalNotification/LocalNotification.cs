// Stand-in for the local-notification plugin: no device here, so the notifications that would be
// scheduled are recorded and logged; Cancel drops them.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	/// <summary>A notification that would be shown: its text, and when (the second argument of Send).</summary>
	public struct Scheduled
	{
		public string message;
		public int seconds;
	}

	static readonly List<Scheduled> s_scheduled = new List<Scheduled>();

	/// <summary>The notifications scheduled since the last Cancel, oldest first.</summary>
	public static IList<Scheduled> Pending
	{
		get { return s_scheduled.AsReadOnly(); }
	}

	public static void Send(string message, int seconds)
	{
		s_scheduled.Add(new Scheduled { message = message, seconds = seconds });
		Debug.Log("LocalNotification.Send: \"" + message + "\" in " + seconds + " s");
	}

	public static void Cancel()
	{
		s_scheduled.Clear();
		Debug.Log("LocalNotification.Cancel");
	}
}
