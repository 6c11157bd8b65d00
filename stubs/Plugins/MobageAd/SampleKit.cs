// Stand-in for the Mobage ad SDK's sample kit, which the SDK's demo screens (AdSDKSample,
// HelperAPISample) build on: MLog (the SDK's debug log), TestUi (an OnGUI screen of labels, buttons
// and a message line) and FrameId (the demo app's ad frame ids).
using System;
using System.Collections.Generic;
using Mobage.Core.Base;
using UnityEngine;

namespace Mobage.Core.Base
{
	public static class MLog
	{
		public static void d(string message)
		{
			Debug.Log("[MobageAd] " + message);
		}
	}
}

namespace Mobage.Core.Base.Ui
{
	/// <summary>A test screen: labels, one button per action, a button per next scene, and the last message.</summary>
	public class TestUi : MonoBehaviour
	{
		readonly List<KeyValuePair<string, Action>> m_items = new List<KeyValuePair<string, Action>>();
		string m_message = string.Empty;

		public TestUi()
		{
		}

		/// <summary>A heading (an item without an action).</summary>
		protected void AddLabel(string text)
		{
			m_items.Add(new KeyValuePair<string, Action>(text, null));
		}

		protected void AddAction(string text, Action action)
		{
			m_items.Add(new KeyValuePair<string, Action>(text, action));
		}

		/// <summary>A button that loads that scene.</summary>
		protected void AddNextScene(string sceneName)
		{
			m_items.Add(new KeyValuePair<string, Action>(sceneName, () => Application.LoadLevel(sceneName)));
		}

		protected void showMessage(string format, params object[] args)
		{
			m_message = args == null || args.Length == 0 ? format : string.Format(format, args);
			MLog.d(m_message);
		}

		protected virtual void OnGUI()
		{
			foreach (KeyValuePair<string, Action> item in m_items.ToArray())
			{
				if (item.Value == null)
					GUILayout.Label(item.Key);
				else if (GUILayout.Button(item.Key))
					item.Value();
			}
			GUILayout.Label(m_message);
		}
	}
}

/// <summary>The demo app's ad frames.</summary>
public static class FrameId
{
	public const string App_InGame = "App_InGame";
	public const string App_InGame_2 = "App_InGame_2";
	public const string Wall = "Wall";
}
