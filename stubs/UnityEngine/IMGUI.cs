// Stand-in of Unity (UnityEngine): IMGUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin). Not Unity's code; written from the game's calls.
using System;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            fontSize = other.fontSize; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
            wordWrap = other.wordWrap; richText = other.richText; normal.textColor = other.normal.textColor;
        }
        public static GUIStyle none => new GUIStyle();
        public int fontSize { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public static GUIContent none => new GUIContent("");
        public string text { get; set; } = "";
        public string tooltip { get; set; } = "";
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle scrollView { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    /// <summary>Draws nothing: every text it is asked to draw goes to Host.GuiTexts (this frame's screen text). Buttons are never pressed.</summary>
    public class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin s_Skin;
        static GUI() { Host.Resetting += () => { s_Skin = null; color = Color.white; enabled = true; }; }
        public static GUISkin skin { get => s_Skin ??= new GUISkin(); set => s_Skin = value; }
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;

        internal static void Draw(string text) { if (!string.IsNullOrEmpty(text)) Host.GuiTexts.Add(text); }

        public static void Label(Rect position, string text) => Draw(text);
        public static void Label(Rect position, string text, GUIStyle style) => Draw(text);
        public static void Label(Rect position, GUIContent content) => Draw(content?.text);
        public static void Box(Rect position, string text) => Draw(text);
        public static bool Button(Rect position, string text) { Draw(text); return false; }
        public static bool Button(Rect position, GUIContent content) { Draw(content?.text); return false; }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Draw(text);
            func?.Invoke(id);
            return clientRect;
        }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption();
        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption();

        public static void Label(string text, params GUILayoutOption[] options) => GUI.Draw(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Draw(text);
        public static void Label(GUIContent content, params GUILayoutOption[] options) => GUI.Draw(content?.text);
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => GUI.Draw(content?.text);
        public static void Box(string text, params GUILayoutOption[] options) => GUI.Draw(text);
        public static bool Button(string text, params GUILayoutOption[] options) { GUI.Draw(text); return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw(text); return false; }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { GUI.Draw(content?.text); return false; }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw(content?.text); return false; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { GUI.Draw(text); return value; }
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { GUI.Draw(content?.text); return value; }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
            => GUI.Window(id, screenRect, func, text);
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, params GUILayoutOption[] options)
            => GUI.Window(id, screenRect, func, content?.text);

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
    }
}
