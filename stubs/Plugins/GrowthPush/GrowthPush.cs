// Stand-in for GrowthPush's Unity plugin: no push service here, so each tracked event is recorded and
// logged instead of sent.
using System.Collections.Generic;
using UnityEngine;

public static class GrowthPush
{
	static readonly List<string> s_trackedEvents = new List<string>();

	/// <summary>The events tracked so far, oldest first (what would have been sent).</summary>
	public static IList<string> TrackedEvents
	{
		get { return s_trackedEvents.AsReadOnly(); }
	}

	public static void TrackEvent(string name)
	{
		s_trackedEvents.Add(name);
		Debug.Log("GrowthPush.TrackEvent: " + name);
	}
}
