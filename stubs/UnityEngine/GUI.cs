// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUISkin, GUIStyle). Nothing is drawn:
// each frame records the labels and buttons shown, and GUI.Button answers true when the host
// has clicked the button with that text.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public class GUISkin : Object
	{
		public GUIStyle window = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle box = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color backgroundColor { get; set; }

		private static List<string> _Drawing = new List<string>();
		private static string _Click;

		/// <summary>Labels and buttons shown in the last frame, in order ("[Retry]" for a button).</summary>
		public static List<string> Shown { get; private set; } = new List<string>();

		/// <summary>The host's press of the button with this text, taken by the next frame.</summary>
		public static void Click(string text) { _Click = text; }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(text)) _Drawing.Add("[" + text + "]");
			if (_Click == null || _Click != text || string.IsNullOrEmpty(text)) return false;
			_Click = null;
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style) { _Drawing.Add(text); }

		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			func(id);
			return clientRect;
		}

		internal static void BeginFrame() { _Drawing = new List<string>(); }

		internal static void EndFrame()
		{
			Shown = _Drawing;
			_Click = null;
		}

		internal static void Reset()
		{
			_Drawing = new List<string>();
			Shown = new List<string>();
			_Click = null;
		}
	}
}
