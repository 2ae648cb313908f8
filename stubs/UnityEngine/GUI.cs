// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin, Event): records what is drawn each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        static List<string> current = new List<string>();
        static HashSet<string> tapped = new HashSet<string>(), pendingTaps = new HashSet<string>();
        /// <summary>Host: the lines drawn in the last frame's OnGUI calls, e.g. "[button] Login", "[label] text".</summary>
        public static List<string> Drawn = new List<string>();
        /// <summary>Host: a Button (or Toggle) showing this text reports a click in the next frame's OnGUI.</summary>
        public static void Tap(string label) { pendingTaps.Add(label); }
        /// <summary>
        /// Each frame gets one fresh Repaint event and uses the labels tapped before it, unlike
        /// Unity, which calls OnGUI several times per frame with Layout, Repaint and input events.
        /// </summary>
        internal static void BeginFrame() { current = new List<string>(); tapped = pendingTaps; pendingTaps = new HashSet<string>(); Event.current = new Event(); }
        internal static void EndFrame() { Drawn = current; tapped.Clear(); }
        internal static void Reset() { current = new List<string>(); Drawn = new List<string>(); tapped.Clear(); pendingTaps.Clear(); }
        static void Record(string kind, string text) { current.Add("[" + kind + "] " + text); }
        static bool Tapped(string text) { return text != null && enabled && tapped.Contains(text); }
        static string Text(GUIContent c) { return c == null ? "" : c.text ?? ""; }

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static GUISkin skin { get; set; } = new GUISkin();

        public static void Label(Rect position, string text, GUIStyle style = null) { Record("label", text); }
        public static void Label(Rect position, GUIContent content, GUIStyle style = null) { Record("label", Text(content)); }
        public static void Box(Rect position, string text, GUIStyle style = null) { Record("box", text); }
        public static void Box(Rect position, GUIContent content, GUIStyle style = null) { Record("box", Text(content)); }
        public static bool Button(Rect position, string text, GUIStyle style = null) { Record("button", text); return Tapped(text); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style = null) { return Button(position, Text(content)); }
        /// <summary>
        /// Returns the text unchanged because no typing reaches this stub, whereas Unity returns
        /// the edited string.
        /// </summary>
        public static string TextField(Rect position, string text, GUIStyle style = null) { Record("textfield", text); return text; }
        /// <summary>
        /// maxLength is ignored here, while Unity caps entered text at that length.
        /// </summary>
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style = null) { return TextField(position, text); }
        public static string TextArea(Rect position, string text, GUIStyle style = null) { Record("textarea", text); return text; }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style = null) { Record("toggle", (value ? "[x] " : "[ ] ") + text); return Tapped(text) ? !value : value; }
        public static void DrawTexture(Rect position, Texture image) { Record("image", image != null ? image.name : ""); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
    }

    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    public class GUILayout
    {
        static readonly Rect none = new Rect(0, 0, 0, 0);
        /// <summary>
        /// Layout options and groups do nothing here, and every GUILayout control is recorded with
        /// an empty rect, unlike Unity, which sizes and places each control.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(none, text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(none, text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Box(none, text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(none, text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(none, text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.TextField(none, text); }
        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.TextArea(none, text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggle(none, value, text); }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        /// <summary>
        /// The scroll position comes back unchanged, while Unity returns it moved by the user's
        /// scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }

    public class GUIStyleState { public Color textColor { get; set; } = Color.black; public Texture2D background { get; set; } }
    public class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only font size, font style, alignment, word wrap and the normal state, and
        /// padding keeps its default, whereas Unity's copy constructor copies every setting.
        /// </summary>
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background }; } }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public RectOffset padding { get; set; } = new RectOffset();
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }
    public sealed class Event
    {
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Repaint;
        public Vector2 mousePosition { get; set; }
        public KeyCode keyCode { get; set; }
        public void Use() { type = EventType.Used; }
    }
}
