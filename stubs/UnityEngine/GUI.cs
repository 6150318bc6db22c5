// Stand-in for the Unity engine's immediate-mode GUI. The renderer is text: each call of the frame
// is recorded (kind, rect on screen, text, texture, style) for the example's `screen` command.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyle
	{
		public string name = "";
	}

	public class Event
	{
		public static Event current = new Event();
		public Vector2 mousePosition;
	}

	public static class GUI
	{
		public class Call
		{
			public string kind, text, texture, style;
			public Rect rect;
			public override string ToString() { return kind + " " + rect + " \"" + text + "\" texture=" + texture + " style=" + style; }
		}

		public static List<Call> calls = new List<Call>();
		static readonly Stack<Vector2> views = new Stack<Vector2>();
		static bool clickUnused;

		internal static void Begin()
		{
			calls = new List<Call>();
			views.Clear();
			clickUnused = Engine.click;
			Event.current.mousePosition = Engine.mouse;
		}

		// Records the call with its rect moved into screen coordinates.
		static Rect Record(string kind, Rect rect, string text, Texture texture, GUIStyle style)
		{
			if (views.Count > 0) { rect.x += views.Peek().x; rect.y += views.Peek().y; }
			calls.Add(new Call { kind = kind, rect = rect, text = text, texture = "" + texture, style = style == null ? "" : style.name });
			return rect;
		}

		// True for the first button, in draw order, that holds the frame's click.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (!Record("Button", position, text, null, style).Contains(Engine.mouse) || !clickUnused) return false;
			clickUnused = false;
			return true;
		}

		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, null, style); }
		public static void Box(Rect position, string text) { Box(position, text, null); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("DrawTexture", position, "", image, null); }
		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }

		// The view that holds the mouse takes the frame's scroll, kept between 0 and how far the
		// content overflows the view. Until EndScrollView, rects are offset by the view's position
		// less the scroll.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			position = Record("ScrollView", position, "", null, null);
			if (position.Contains(Engine.mouse))
			{
				scrollPosition.x = System.Math.Clamp(scrollPosition.x + Engine.scroll.x, 0, System.Math.Max(0, viewRect.width - position.width));
				scrollPosition.y = System.Math.Clamp(scrollPosition.y + Engine.scroll.y, 0, System.Math.Max(0, viewRect.height - position.height));
			}
			views.Push(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView() { views.Pop(); }

		// Returns the text typed for this field, cut to its maximum length, or else the text given.
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (Engine.typed != null)
			{
				text = Engine.typed.Length > maxLength ? Engine.typed.Substring(0, maxLength) : Engine.typed;
				Engine.typed = null;
			}
			Record("TextField", position, text, null, null);
			return text;
		}
	}
}
