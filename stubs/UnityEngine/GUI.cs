// Stand-in for the Unity engine's immediate GUI, written from what src/ calls: controls are recorded in order for the
// host to print; the host clicks a button by its text and types into the n-th text field of a frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUILayoutOption { }

	public class GUI
	{
		public delegate void WindowFunction(int id);
	}

	public static class GUILayout
	{
		public static string click;
		public static Dictionary<int, string> typed = new Dictionary<int, string>();
		public static List<string> drawn = new List<string>();
		static int fields;

		internal static void EndFrame()
		{
			click = null;
			typed.Clear();
			fields = 0;
		}

		public static Rect Window(int id, Rect rect, GUI.WindowFunction function, string text)
		{
			drawn.Add("window " + id + " " + text);
			function(id);
			return rect;
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			drawn.Add("[" + text + "]");
			return text == click;
		}

		public static void Label(string text) { drawn.Add(text); }

		public static string TextField(string text)
		{
			if(typed.TryGetValue(fields, out string value)) text = value;
			drawn.Add("field " + fields++ + ": " + text);
			return text;
		}

		public static void Space(float pixels) { drawn.Add(""); }

		public static GUILayoutOption Height(float height) => new GUILayoutOption();
	}
}
