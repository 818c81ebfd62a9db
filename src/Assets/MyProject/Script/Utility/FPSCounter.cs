/*
 * Counts frames in Update, and once at least 0.1 seconds of real time have passed, turns the count
 * into frames per second. OnGUI draws that number in large green text.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    float m_LastUpdateShowTime = 0f; //上一次更新帧率的时间;  
    float m_UpdateShowDeltaTime = 0.1f;//更新帧率的时间间隔;  

    int m_FrameUpdate = 0;//处理了的帧数
    int m_FPS = 0;

    void Update()
    {
        //帧数统计;  
        m_FrameUpdate++;
        if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
        {
            // Divides by the real elapsed time rather than 0.1. For example, 6 frames over 0.1
            // seconds gives 60, and the int cast truncates any fraction.
            m_FPS = (int)(m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime));
            m_FrameUpdate = 0;
            // Resetting the count and timestamp together starts the next measuring window from
            // this frame.
            m_LastUpdateShowTime = Time.realtimeSinceStartup;
        }
    }

    void OnGUI()
    {
        //帧速率;  
        GUILayout.BeginVertical();

        GUIStyle Style = new GUIStyle();
        Style.fontSize = 40;
        Style.normal.textColor = Color.green;

        GUILayout.Label(m_FPS.ToString(), Style);
        GUILayout.EndVertical();
    }
}
