// Engine stand-in: the immediate-mode GUI, recorded call by call for the host to show; clicks, holds,
// toggles and typed text come from the host. Also textures, fonts, styles and GUIText.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Texture : Object
	{
		public int width = 256, height = 256;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class Font : Object { }
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}
	public class Material { public Color color = Color.white; }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>One call of the last GUI pass: rect in screen coordinates, groups applied.</summary>
	public class GUIItem
	{
		public string kind, style, text, texture, font;
		public Rect rect;
		public bool? on;
		public bool enabled;
		public float rotation, alpha;
		public Color color;
		internal int field;

		public override string ToString()
		{
			var s = kind + " " + rect;
			if (!string.IsNullOrEmpty(style)) s += " style " + style;
			if (!string.IsNullOrEmpty(text)) s += " \"" + text.Replace("\n", "\\n") + "\"";
			if (texture != null) s += " texture " + texture;
			if (font != null) s += " font " + font;
			if (on != null) s += on.Value ? " on" : " off";
			if (!enabled) s += " disabled";
			if (rotation > 0.01f && rotation < 359.99f) s += " rotation " + rotation.ToString("0.#", CultureInfo.InvariantCulture);
			if (alpha != 1) s += " alpha " + alpha.ToString("0.##", CultureInfo.InvariantCulture);
			if (kind == "Label" && color.r + color.g + color.b != 0 && color.r + color.g + color.b != 3) s += " color " + color;
			return s;
		}
	}

	public static class GUI
	{
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;

		/// <summary>What the host feeds the next pass: a click, a held pointer, typed text.</summary>
		public static Vector2? click, hold;
		public static string typed;
		public static List<GUIItem> LastPass = new List<GUIItem>();

		static List<GUIItem> items = new List<GUIItem>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static int controlId, focus = -1;

		internal static void Clear() { click = hold = null; typed = null; focus = -1; LastPass = new List<GUIItem>(); }
		internal static void Begin()
		{
			items = new List<GUIItem>();
			enabled = true; matrix = Matrix4x4.identity; color = Color.white;
			groups.Clear(); controlId = 0;
			var hit = click == null ? null : LastPass.FirstOrDefault(i => i.field > 0 && i.enabled && i.rect.Contains(click.Value));
			if (hit != null) focus = hit.field;
		}
		internal static void End()
		{
			LastPass = items;
			click = null; typed = null;
		}

		static Rect Place(Rect r)
		{
			var offset = groups.Count > 0 ? groups.Peek() : new Vector2(0, 0);
			// Only group offsets move the rect; GUI.matrix is recorded as a rotation but not
			// applied, unlike Unity, where the matrix transforms both drawing and hit testing.
			return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
		}
		static GUIItem Record(string kind, Rect r, GUIStyle style, string text)
		{
			var item = new GUIItem
			{
				kind = kind, rect = Place(r), style = style?.name, text = text, font = style?.font?.name,
				enabled = enabled, rotation = matrix.rotation, alpha = color.a, color = style?.normal.textColor ?? Color.black
			};
			items.Add(item);
			return item;
		}
		static bool Clicked(GUIItem item)
		{
			if (!enabled || click == null || !item.rect.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		public static void BeginGroup(Rect r)
		{
			var placed = Place(r);
			groups.Push(new Vector2(placed.x, placed.y));
		}
		public static void EndGroup() { groups.Pop(); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, style, text); }
		public static void DrawTexture(Rect r, Texture texture) { DrawTexture(r, texture, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect r, Texture texture, ScaleMode mode)
		{
			// The scale mode is ignored here, whereas Unity stretches, crops or fits the texture
			// according to it.
			Record("Texture", r, null, null).texture = texture ? texture.name : "none";
		}
		public static bool Button(Rect r, string text, GUIStyle style)
		{
			controlId++;
			return Clicked(Record("Button", r, style, text));
		}
		public static bool RepeatButton(Rect r, string text, GUIStyle style)
		{
			controlId++;
			var item = Record("RepeatButton", r, style, text);
			return enabled && hold != null && item.rect.Contains(hold.Value);
		}
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style)
		{
			controlId++;
			var item = Record("Toggle", r, style, text);
			if (Clicked(item)) value = !value;
			item.on = value;
			return value;
		}
		public static string TextField(Rect r, string text, GUIStyle style) { return Field("TextField", r, text, style, null); }
		public static string PasswordField(Rect r, string text, char mask, GUIStyle style) { return Field("PasswordField", r, text, style, mask); }
		static string Field(string kind, Rect r, string text, GUIStyle style, char? mask)
		{
			int id = ++controlId;
			var item = Record(kind, r, style, null);
			item.field = id;
			if (Clicked(item)) focus = id;
			// Typed text is only appended to the focused field, so nothing can be deleted or
			// edited, unlike Unity's keyboard-edited fields.
			if (focus == id && typed != null) { text += typed; typed = null; }
			item.text = mask == null ? text : new string(mask.Value, text.Length);
			if (focus == id) item.kind += " (focused)";
			return text;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			float a = angle * Mathf.Deg2Rad, c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			var turn = new Matrix4x4 { m00 = c, m01 = -s, m10 = s, m11 = c, m03 = pivot.x - c * pivot.x + s * pivot.y, m13 = pivot.y - s * pivot.x - c * pivot.y };
			GUI.matrix = turn * GUI.matrix;
		}
	}
}
