// Stand-in for the Unity engine: immediate-mode GUI calls, kept for `show`, and the frame's click and typed text.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		internal static List<string> drawn = new List<string>();
		internal static Vector2? click;
		internal static string typed;
		static Vector2 clickedAt, offset;
		static Rect focus;

		internal static void Begin()
		{
			drawn.Clear();
			offset = Vector2.zero;
		}

		static Rect Put(string kind, Rect r, object text)
		{
			r.x += offset.x;
			r.y += offset.y;
			drawn.Add(kind + " " + r + " " + text);
			return r;
		}

		static bool Hit(Rect r)
		{
			if(click == null || !r.Contains(click.Value))
				return false;
			clickedAt = click.Value;
			click = null;
			return true;
		}

		public static void Label(Rect r, string text) => Put("Label", r, text);
		public static bool Button(Rect r, string text) => Hit(Put("Button", r, text));

		public static void DrawTexture(Rect r, Texture image, ScaleMode mode = ScaleMode.StretchToFill, bool alphaBlend = true, float aspect = 0)
		{
			Put("DrawTexture", r, image.name + (color.a != 1 ? " alpha " + color.a : ""));
		}

		public static bool Toggle(Rect r, bool value, string text) => Hit(Put("Toggle", r, text + " " + value)) ? !value : value;

		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			Rect at = Put("HorizontalSlider", r, value);
			return Hit(at) ? left + (clickedAt.x - at.x) / at.width * (right - left) : value;
		}

		public static string TextField(Rect r, string text, int maxLength)
		{
			Rect at = Put("TextField", r, text);
			if(Hit(at))
				focus = at;
			if(typed == null || !at.Equals(focus))
				return text;
			// The typed text replaces the field's whole content in one frame, unlike Unity's
			// TextField, which edits it keystroke by keystroke at the cursor.
			text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
			typed = null;
			return text;
		}

		public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view)
		{
			Put("ScrollView", r, scroll);
			offset = new Vector2(r.x - scroll.x, r.y - scroll.y);
			return scroll;
		}

		public static void EndScrollView() => offset = Vector2.zero;
	}
}
