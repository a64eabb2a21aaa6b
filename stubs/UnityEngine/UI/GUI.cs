// Part of the Unity engine stand-in: the immediate-mode GUI. OnGUI is never called here (nothing is drawn); the calls answer as with no input.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }

	public sealed partial class Event
	{
		public static Event current { get; set; } = new Event();
		public EventType type { get; set; } = EventType.Layout;
		public Vector2 mousePosition { get; set; }
		public void Use() => type = EventType.Used;
	}

	public sealed partial class GUIContent
	{
		public string text { get; set; }
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public sealed partial class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }
	}

	public sealed partial class GUIStyle
	{
		public GUIStyle() { }
		/// <summary>
		/// Copies only the text colour, font size, alignment and font style; Unity copies every
		/// setting of the style.
		/// </summary>
		public GUIStyle(GUIStyle other) { normal.textColor = other.normal.textColor; fontSize = other.fontSize; alignment = other.alignment; fontStyle = other.fontStyle; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public FontStyle fontStyle { get; set; }
		public float lineHeight => (fontSize > 0 ? fontSize : 13) * 1.2f;
		/// <summary>A rough size: the font size times the characters (no font metrics here).</summary>
		public Vector2 CalcSize(GUIContent content) { float s = fontSize > 0 ? fontSize : 13; return new Vector2((content?.text?.Length ?? 0) * s * 0.6f, lineHeight); }
		public static implicit operator GUIStyle(string name) => GUI.skin.GetStyle(name);
	}

	public sealed partial class GUISkin : Object
	{
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle GetStyle(string name) => name == "box" ? box : name == "button" ? button : label;
	}

	public sealed partial class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public partial class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		/// <summary>
		/// Always false here, since there is no input; Unity returns true on the frame the button
		/// is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) => false;
		public static void DrawTexture(Rect position, Texture image) { }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) => selected;
	}

	public partial class GUILayout
	{
		static readonly GUILayoutOption option = new GUILayoutOption();
		/// <summary>
		/// Every option is one shared, empty object, so sizes given here never reach any layout.
		/// </summary>
		public static GUILayoutOption Width(float width) => option;
		public static GUILayoutOption Height(float height) => option;
		public static GUILayoutOption MinWidth(float minWidth) => option;
		public static GUILayoutOption MaxWidth(float maxWidth) => option;
		public static GUILayoutOption MinHeight(float minHeight) => option;
		public static GUILayoutOption MaxHeight(float maxHeight) => option;
		public static GUILayoutOption ExpandWidth(bool expand) => option;

		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) => false;
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) => value;
		/// <summary>
		/// Returns the text unchanged, since no key can be typed here.
		/// </summary>
		public static string TextField(string text, params GUILayoutOption[] options) => text;
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => text;
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => text;
		public static string TextArea(string text, params GUILayoutOption[] options) => text;
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => value;
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => selected;
		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) => selected;
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginVertical(string style, params GUILayoutOption[] options) { }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) => scrollPosition;
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) => scrollPosition;
		public static void EndScrollView() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
	}

	public partial class GUIUtility
	{
		public static int hotControl { get; set; }
		public static bool hasModalWindow => false;
	}
}
