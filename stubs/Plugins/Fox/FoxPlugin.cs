// Stand-in for F.O.X's Unity plugin (ad-conversion tracking): no tracking service here, so each
// session start is counted and logged instead of sent.
using UnityEngine;

public static class FoxPlugin
{
	static int s_sessionsStarted;

	/// <summary>How many session starts would have been sent.</summary>
	public static int SessionsStarted
	{
		get { return s_sessionsStarted; }
	}

	public static void sendStartSession()
	{
		s_sessionsStarted++;
		Debug.Log("FoxPlugin.sendStartSession (" + s_sessionsStarted + ")");
	}
}
