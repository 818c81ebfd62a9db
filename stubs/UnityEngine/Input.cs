// Stand-in of Unity (UnityEngine): Screen, Input, Camera, RectTransformUtility. Not Unity's code; written from the game's calls.
using System;

namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    /// <summary>A fixed phone screen (portrait 1080x1920 at 480 dpi); the host may set other values. Reset by Host.Reset.</summary>
    public static class Screen
    {
        static Screen() { Host.Resetting += Defaults; }
        static void Defaults() { width = 1080; height = 1920; dpi = 480; orientation = ScreenOrientation.Portrait; }
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 480;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    /// <summary>Mouse state is driven by the host's pointer driver; acceleration is set by the host (default: lying flat).</summary>
    public static class Input
    {
        static readonly bool[] s_Buttons = new bool[3];
        static Input() { Host.Resetting += Defaults; }
        static void Defaults() { mousePosition = Vector3.zero; Array.Clear(s_Buttons, 0, 3); acceleration = new Vector3(0, 0, -1); }

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; } = new Vector3(0, 0, -1);
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && s_Buttons[button];
        internal static void SetMouse(Vector2 position, bool down)
        {
            mousePosition = new Vector3(position.x, position.y, 0);
            s_Buttons[0] = down;
        }
    }

    /// <summary>A camera that draws nothing; Camera.main is made on first use (again after Host.Reset).</summary>
    public class Camera : Behaviour
    {
        static Camera s_Main;
        public static Camera main
        {
            get
            {
                if (s_Main == null) s_Main = new GameObject("Main Camera").AddComponent<Camera>();
                return s_Main;
            }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen point to the rect's local space: centred pivot, parent's scale applied (rotation ignored).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 pos = rect.position, scale = rect.lossyScale;
            localPoint = new Vector2(Div(screenPoint.x - pos.x, scale.x), Div(screenPoint.y - pos.y, scale.y));
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            if (rect == null) return false;
            Vector3 pos = rect.position, scale = rect.lossyScale;
            Vector2 size = rect.sizeDelta;
            float hw = Math.Abs(size.x * scale.x) / 2, hh = Math.Abs(size.y * scale.y) / 2;
            return screenPoint.x >= pos.x - hw && screenPoint.x < pos.x + hw && screenPoint.y >= pos.y - hh && screenPoint.y < pos.y + hh; // half-open, as Rect.Contains
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
    }
}
