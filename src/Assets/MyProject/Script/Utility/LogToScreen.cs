/*
 * On-screen console that stores every message Unity reports through logMessageReceived while the
 * component exists. Awake subscribes HandleLog and OnDestroy unsubscribes it. OnGUI enlarges the
 * shared GUI skin's fonts and scrollbars on every pass, then draws a window as wide as the screen
 * and a quarter of its height, but only while m_DrawWindow is true. With m_DrawWindow off,
 * messages are still stored, and the first error or exception turns the window on.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogToScreen : MonoBehaviour
{
    private struct Log
    {
        public string message;
        public string stackTrace;
        public LogType type;
    }

    /// <summary>
    /// Static, so every instance shares one window rect; Awake recomputes it from the current
    /// screen size.
    /// </summary>
    private static Rect windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);

    /// <summary>
    /// Covers every LogType value, so the lookup in DrawLogsList always finds a colour.
    /// </summary>
    private Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>()
    {
        { LogType.Log, Color.white },
        { LogType.Error, Color.red },
        { LogType.Exception, Color.red },
        { LogType.Assert, Color.white },
        { LogType.Warning, Color.yellow },
    };

    static readonly GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
    static readonly GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");
    static readonly GUIContent closeLabel = new GUIContent("Close", "Hide Consolo.");

    private List<Log> logs = new List<Log>();
    private Vector2 scrollPosition;
    private bool collapse = false;

    public bool m_DrawWindow = true;  //为false时只记录日志

    private void Awake()
    {
        Application.logMessageReceived += HandleLog;
        windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);
    }

    private void OnDestroy()
    {
        Application.logMessageReceived -= HandleLog;
    }

    private void OnGUI()
    {
        GUI.skin.label.fontSize = 30;
        GUI.skin.button.fontSize = GUI.skin.toggle.fontSize = 40;
        GUI.skin.verticalScrollbar.fixedWidth = GUI.skin.horizontalScrollbar.fixedHeight = 50;
        GUI.skin.verticalScrollbarThumb.fixedWidth = GUI.skin.horizontalScrollbarThumb.fixedHeight = 50;
        GUI.skin.toggle.fixedWidth = 200;

        if (m_DrawWindow)
        {
            // The rect that comes back is stored, so any change to the window's size carries into
            // the next frame.
            windowRect = GUILayout.Window(1, windowRect, DrawConsoleWindow, "Console");
        }
    }

    private void DrawConsoleWindow(int windowID)
    {
        DrawLogsList();
        DrawToolbar();
    }


    //使那一串ScrollView显示的效果
    void DrawLogsList()
    {
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        for (int i = 0; i < logs.Count; i++)
        {
            var log = logs[i];
            // Collapse hides an entry only when it repeats the message directly before it. For
            // example, the messages A, A, B, A show as A, B, A.
            if (collapse && i > 0)
            {
                string previousMessage = logs[i - 1].message;
                if (log.message == previousMessage)
                    continue;
            }
            // The colour is written into the shared label style for each entry, so after the loop
            // it keeps the last drawn entry's colour.
            GUI.skin.label.normal.textColor = logTypeColors[log.type];
            // Only Error entries show their stack trace; Exception entries show just the message.
            if (log.type == LogType.Error)
            {
                GUILayout.Label(log.message + "\n" + log.stackTrace);
            }
            else
            {
                GUILayout.Label(log.message);
            }

        }

        GUILayout.EndScrollView();
    }

    void DrawToolbar()
    {
        GUILayout.BeginHorizontal();

        // Clear empties the stored list, so earlier messages are gone for good.
        if (GUILayout.Button(clearLabel))
        {
            logs.Clear();
        }

        GUILayout.EndHorizontal();
    }

    void HandleLog(string message, string stackTrace, LogType type)
    {
        if (m_DrawWindow == false)
        {
            // Can only turn the window on: an error or exception sets it true, and other types
            // leave it false. Nothing here sets it back to false.
            m_DrawWindow = (type == LogType.Error || type == LogType.Exception ? true : false);
        }

        // Entries pile up with no limit until Clear is pressed.
        logs.Add(new Log()
        {
            message = message,
            stackTrace = stackTrace,
            type = type,
        });
    }
}
