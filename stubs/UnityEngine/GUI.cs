// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin, Event): records what is drawn each frame.
using System;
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
        internal static void BeginFrame() { current = new List<string>(); tapped = pendingTaps; pendingTaps = new HashSet<string>(); Event.current = new Event(); }
        internal static void EndFrame() { Drawn = current; tapped.Clear(); }
        internal static void Reset() { current = new List<string>(); Drawn = new List<string>(); tapped.Clear(); pendingTaps.Clear(); }
        internal static void Record(string kind, string text) { current.Add("[" + kind + "] " + text); }
        internal static bool Tapped(string text) { return text != null && enabled && tapped.Contains(text); }
        static string Text(GUIContent c) { return c == null ? "" : c.text ?? ""; }

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static string tooltip { get; set; } = "";

        public static void Label(Rect position, string text) { Record("label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", text); }
        public static void Label(Rect position, GUIContent content) { Record("label", Text(content)); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("label", Text(content)); }
        public static void Label(Rect position, Texture image) { Record("image", image != null ? image.name : ""); }
        public static void Box(Rect position, string text) { Record("box", text); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("box", text); }
        public static void Box(Rect position, GUIContent content) { Record("box", Text(content)); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { Record("box", Text(content)); }
        public static void Box(Rect position, Texture image) { Record("image", image != null ? image.name : ""); }
        public static bool Button(Rect position, string text) { Record("button", text); return Tapped(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
        public static bool Button(Rect position, GUIContent content) { return Button(position, Text(content)); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, Text(content)); }
        public static bool Button(Rect position, Texture image) { return Button(position, image != null ? image.name : ""); }
        public static bool RepeatButton(Rect position, string text) { return Button(position, text); }
        public static string TextField(Rect position, string text) { Record("textfield", text); return text; }
        public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text); }
        public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text); }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return TextField(position, text); }
        public static string PasswordField(Rect position, string password, char maskChar) { Record("password", new string(maskChar, (password ?? "").Length)); return password; }
        public static string TextArea(Rect position, string text) { Record("textarea", text); return text; }
        public static string TextArea(Rect position, string text, GUIStyle style) { return TextArea(position, text); }
        public static string TextArea(Rect position, string text, int maxLength) { return TextArea(position, text); }
        public static bool Toggle(Rect position, bool value, string text) { Record("toggle", (value ? "[x] " : "[ ] ") + text); return Tapped(text) ? !value : value; }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, text); }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, Text(content)); }
        public static int Toolbar(Rect position, int selected, string[] texts) { for (int i = 0; i < texts.Length; i++) { Record("button", texts[i]); if (Tapped(texts[i])) selected = i; } return selected; }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return Toolbar(position, selected, texts); }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { Record("slider", value.ToString()); return value; }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { Record("slider", value.ToString()); return value; }
        public static void DrawTexture(Rect position, Texture image) { Record("image", image != null ? image.name : ""); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTexture(position, image); }
        public static void BeginGroup(Rect position) { }
        public static void BeginGroup(Rect position, string text) { Record("box", text); }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { Record("window", text); func(id); return clientRect; }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text); }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
        public static string GetNameOfFocusedControl() { return ""; }
        public delegate void WindowFunction(int id);
    }

    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    public class GUILayout
    {
        static readonly Rect none = new Rect(0, 0, 0, 0);
        static GUILayoutOption Option() { return new GUILayoutOption(); }
        public static GUILayoutOption Width(float width) { return Option(); }
        public static GUILayoutOption Height(float height) { return Option(); }
        public static GUILayoutOption MinWidth(float minWidth) { return Option(); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return Option(); }
        public static GUILayoutOption MinHeight(float minHeight) { return Option(); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return Option(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return Option(); }
        public static GUILayoutOption ExpandHeight(bool expand) { return Option(); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(none, text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(none, text); }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { GUI.Label(none, content); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(none, content); }
        public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Label(none, image); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Box(none, text); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Box(none, text); }
        public static void Box(GUIContent content, params GUILayoutOption[] options) { GUI.Box(none, content); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(none, text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(none, text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Button(none, content); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(none, content); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Button(none, image); }
        public static bool RepeatButton(string text, params GUILayoutOption[] options) { return GUI.Button(none, text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.TextField(none, text); }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.TextField(none, text); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.TextField(none, text); }
        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return GUI.PasswordField(none, password, maskChar); }
        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.TextArea(none, text); }
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.TextArea(none, text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggle(none, value, text); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Toggle(none, value, text); }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return GUI.Toolbar(none, selected, texts); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.Toolbar(none, selected, texts); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.HorizontalSlider(none, value, leftValue, rightValue); }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Box(none, text); }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Box(none, text); }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { GUI.Box(none, text); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.Box(none, text); }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.Window(id, screenRect, func, text); }
    }

    public class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
        public static GUIContent none { get { return new GUIContent(""); } }
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
    }

    public class GUIStyleState { public Color textColor { get; set; } = Color.black; public Texture2D background { get; set; } }
    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText; font = other.font;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight; clipping = other.clipping;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }
        public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
        public static GUIStyle none { get { return new GUIStyle(); } }
        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public TextClipping clipping { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; } = true;
        public bool stretchHeight { get; set; }
        public Vector2 contentOffset { get; set; }
        public ImagePosition imagePosition { get; set; }
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset overflow { get; set; } = new RectOffset();
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public GUIStyleState onActive { get; set; } = new GUIStyleState();
        public GUIStyleState onFocused { get; set; } = new GUIStyleState();
        public float lineHeight { get { return fontSize > 0 ? fontSize : 16; } }
        float CharWidth { get { return (fontSize > 0 ? fontSize : 16) * 0.6f; } }
        public Vector2 CalcSize(GUIContent content) { return new Vector2((content?.text ?? "").Length * CharWidth + padding.horizontal, lineHeight + padding.vertical); }
        public float CalcHeight(GUIContent content, float width) { float w = Math.Max(1f, width - padding.horizontal); int lines = wordWrap ? Math.Max(1, (int)Math.Ceiling((content?.text ?? "").Length * CharWidth / w)) : 1; return lines * lineHeight + padding.vertical; }
        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth) { minWidth = maxWidth = CalcSize(content).x; }
    }
    public enum TextClipping { Overflow, Clip }
    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

    public sealed class GUISkin : ScriptableObject
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
        public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
        public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
        public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
        public GUIStyle horizontalSlider { get; set; } = new GUIStyle();
        public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle();
        public GUIStyle verticalSlider { get; set; } = new GUIStyle();
        public GUIStyle verticalSliderThumb { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle scrollView { get; set; } = new GUIStyle();
        public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
        public GUIStyle GetStyle(string styleName) { return FindStyle(styleName) ?? new GUIStyle(); }
        public GUIStyle FindStyle(string styleName) { return Array.Find(customStyles, s => s.name == styleName); }
    }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
        public static string systemCopyBuffer { get; set; } = "";
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return guiPoint; }
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return screenPoint; }
        public static void ExitGUI() { }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, DragExited = 15, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, ContextClick = 16, MouseEnterWindow = 20, MouseLeaveWindow = 21 }
    [Flags] public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }
    public sealed class Event
    {
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Repaint;
        public EventType rawType { get { return type; } }
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }
        public int clickCount { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public EventModifiers modifiers { get; set; }
        public string commandName { get; set; } = "";
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public bool isMouse { get { return type <= EventType.MouseDrag; } }
        public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
        public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
        public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
        public void Use() { type = EventType.Used; }
        public static Event KeyboardEvent(string key) { return new Event { type = EventType.KeyDown, keyCode = Enum.TryParse(key, true, out KeyCode k) ? k : KeyCode.None }; }
    }
}
