// Stand-in for UnityEngine's immediate-mode GUI: each frame every control an OnGUI draws is
// recorded (kind, rect, text, enabled), and a click or text given for control N is returned by
// that control in the next frame. Nothing is rendered. Not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight }
	public enum FontStyle { Normal, Bold }
	public enum ScaleMode { StretchToFill }

	/// <summary>One control drawn in a frame.</summary>
	public sealed class GuiControl
	{
		public string kind, text;
		public Rect rect;
		public bool enabled;
		/// <summary>The picture the control's style draws behind it, when it has no text.</summary>
		public Texture background;
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.#}, {2:0.#}, {3:0.#}, {4:0.#}) \"{5}\"{6}{7}", kind, rect.x, rect.y, rect.width, rect.height, text.Replace("\n", "\\n"),
				text == "" && background != null && background.name != "" ? " <" + background.name + ">" : "", enabled ? "" : " disabled");
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class RectOffset
	{
		public int top;
		public RectOffset() { }
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
		public RectOffset padding = new RectOffset(), margin = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public float fixedWidth, fixedHeight;
		public GUIStyle() { }
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" }, label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" }, textArea = new GUIStyle { name = "textarea" }, window = new GUIStyle { name = "window" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" }, horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle verticalScrollbar = new GUIStyle { name = "verticalscrollbar" }, verticalScrollbarThumb = new GUIStyle { name = "verticalscrollbarthumb" };
		public GUIStyle horizontalScrollbar = new GUIStyle { name = "horizontalscrollbar" }, toggle = new GUIStyle { name = "toggle" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string styleName)
		{
			foreach (var s in new[] { box, button, label, textField, textArea, window, horizontalSlider, horizontalSliderThumb, verticalScrollbar, verticalScrollbarThumb, horizontalScrollbar, toggle })
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			foreach (var s in customStyles) if (s.name == styleName) return s;
			return new GUIStyle { name = styleName };
		}
	}

	public static class GUI
	{
		static GUISkin defaultSkin;
		static GUISkin current;
		static List<GuiControl> drawing = new List<GuiControl>();
		static Dictionary<int, object> pending = new Dictionary<int, object>(), given = new Dictionary<int, object>();
		static string nextName, focused;

		/// <summary>Every control drawn in the last finished frame, in draw order.</summary>
		public static List<GuiControl> Controls { get; private set; } = new List<GuiControl>();

		public static GUISkin skin
		{
			get { return current ?? (current = defaultSkin ?? (defaultSkin = new GUISkin { name = "Default" })); }
			set { current = value; }
		}
		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>Console input: control N (of the last frame) is clicked in the next frame.</summary>
		public static void Click(int n) { pending[n] = true; }
		/// <summary>Console input: control N returns this text (a slider, this number) in the next frame.</summary>
		public static void Type(int n, string text) { pending[n] = text; }

		internal static void BeginFrame()
		{
			given = pending;
			pending = new Dictionary<int, object>();
			drawing = new List<GuiControl>();
			current = null;
			enabled = true; color = Color.white; matrix = Matrix4x4.identity; depth = 0;
		}
		internal static void EndFrame() { Controls = drawing; }

		static object Record(string kind, Rect rect, string text)
		{
			var style = kind == "Label" ? skin.label : kind == "Box" ? skin.box : kind == "Button" ? skin.button : null;
			drawing.Add(new GuiControl { kind = kind, rect = rect, text = text ?? "", enabled = enabled, background = style?.normal.background });
			int n = drawing.Count;
			// As in Unity, labels and textures take no control id, so a control name set before them goes to the next control.
			if (kind != "Label" && kind != "Texture") nextName = null;
			return enabled && given.TryGetValue(n, out var v) ? v : null;
		}
		static string Text(Texture t) { return t == null ? "<no texture>" : "<" + t.name + " " + t.width + "x" + t.height + ">"; }

		public static void Label(Rect r, string text) { Record("Label", r, text); }
		public static void Box(Rect r, string text) { Record("Box", r, text); }
		public static bool Button(Rect r, string text) { return Record("Button", r, text) is bool; }

		public static string TextField(Rect r, string text) { return TextField(r, text, -1); }
		public static string TextField(Rect r, string text, int maxLength)
		{
			string name = nextName;
			var given = Record("TextField", r, text);
			if (given is bool) focused = name; // a click focuses the field
			if (given is string typed)
			{
				text = maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				focused = name;
			}
			return text;
		}

		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			var v = Record("HorizontalSlider", r, value.ToString(CultureInfo.InvariantCulture));
			if (v is string s && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) return Mathf.Clamp(f, Mathf.Min(left, right), Mathf.Max(left, right));
			return value;
		}

		public static void DrawTexture(Rect r, Texture image) { Record("Texture", r, Text(image)); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float aspect) { DrawTexture(r, image); }

		public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view) { Record("ScrollView", r, ""); return scroll; }
		public static void EndScrollView() { }

		public static void SetNextControlName(string name) { nextName = name; }
		public static string GetNameOfFocusedControl() { return focused ?? ""; }
		public static void FocusControl(string name) { focused = name; }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(new Rect(0, 0, 0, 0), text); }
	}
	public sealed class GUILayoutOption { }

	public static class GUIUtility
	{
		/// <summary>Does nothing: the recorded controls do not go through GUI.matrix, so a turn of it would not show.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}
}
