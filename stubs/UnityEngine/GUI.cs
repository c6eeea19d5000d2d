// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine): GUI, GUILayout, GUIUtility, GUISkin,
// GUIStyle, GUILayoutOption. Nothing is drawn: windows call their function, labels, buttons and fields
// record their text in EngineHost.GuiLabels, a button returns true when the host clicked its caption
// (EngineHost.ClickCaption), a text field returns what the host typed (EngineHost.TypedText).
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object { }

	public class GUIStyle
	{
		public GUIStyle() { }
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public class GUILayoutOption { }

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin;
		public static bool enabled = true;

		internal static void InternalBeginFrame()
		{
			if (EngineHost.GuiLabels == null) EngineHost.GuiLabels = new List<string>();
			EngineHost.GuiLabels.Clear();
		}

		/// A click the pass did not use is dropped.
		internal static void InternalEndFrame() { EngineHost.ClickCaption = null; }

		internal static void Record(string text)
		{
			if (EngineHost.GuiLabels == null) EngineHost.GuiLabels = new List<string>();
			if (!string.IsNullOrEmpty(text)) EngineHost.GuiLabels.Add(text);
		}

		internal static bool Click(string caption)
		{
			Record(caption);
			if (!enabled || caption == null || EngineHost.ClickCaption != caption) return false;
			EngineHost.ClickCaption = null;
			return true;
		}

		internal static string Field(string text)
		{
			if (EngineHost.TypedText != null) { text = EngineHost.TypedText; EngineHost.TypedText = null; }
			Record(text);
			return text;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record(text);
			func(id);
			return clientRect;
		}

		public static bool Button(Rect position, string text) { return Click(text); }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Click(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
	}
}
