// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn; a button answers true
// when the player's scripted input (--click) names its text on this frame's OnGUI; the click is also a tap of
// the mouse (Input), as a click on the screen is.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		internal static string s_click;

		public delegate void WindowFunction(int id);

		/// <summary>Host side: presses the button with this text on the next OnGUI.</summary>
		internal static void Click(string text)
		{
			s_click = text;
			Input.s_tapFrame = Time.frameCount;
		}

		internal static bool Pressed(string text)
		{
			if (s_click == null || text != s_click)
				return false;
			s_click = null;
			return true;
		}

		internal static void EndFrame()
		{
			if (s_click != null)
				Debug.LogWarning("No button '" + s_click + "' on this frame's GUI.");
			s_click = null;
		}

		public static bool Button(Rect position, string text) { return Pressed(text); }
		public static bool Button(Rect position, Texture image) { return Pressed(image != null ? image.name : ""); }
		public static string TextField(Rect position, string text) { return text; }
		public static string TextArea(Rect position, string text) { return text; }
	}

	public sealed class GUILayoutOption
	{
		internal readonly float value;

		internal GUILayoutOption(float value)
		{
			this.value = value;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(height); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return text; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static void Space(float pixels) { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			func(id);
			return screenRect;
		}
	}
}
