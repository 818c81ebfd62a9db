// Stand-in of Unity (UnityEngine): IMGUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin). Not Unity's code; written from the game's calls.

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIContent
    {
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public string text { get; set; }
        public string tooltip { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle();
    }

    /// <summary>Draws nothing: every text it is asked to draw goes to Host.GuiTexts (this frame's screen text). Buttons are never pressed.</summary>
    public class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin s_Skin;
        static GUI() { Host.Resetting += () => s_Skin = null; }
        public static GUISkin skin { get => s_Skin ??= new GUISkin(); set => s_Skin = value; }

        internal static void Draw(string text) { if (!string.IsNullOrEmpty(text)) Host.GuiTexts.Add(text); }
    }

    public class GUILayout
    {
        public static void Label(string text) => GUI.Draw(text);
        public static void Label(string text, GUIStyle style) => GUI.Draw(text);
        public static bool Button(GUIContent content) { GUI.Draw(content?.text); return false; }

        /// <summary>
        /// The window function runs at once and the rect comes back unchanged, whereas Unity's
        /// layout may return a resized rect.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text)
        {
            GUI.Draw(text);
            func?.Invoke(id);
            return screenRect;
        }

        /// <summary>
        /// Returns the position it was given, so scrolling never moves.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
        public static void EndScrollView() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
    }
}
