/*
 * Steps an Image through a sprite array at a fixed frame time. OnEnable restarts playback from the
 * first sprite. Update adds up elapsed time and advances one frame for each whole frame time it
 * covers. NextFrame decides at either end whether to wrap, reverse for ping-pong, or end. Ending
 * clears the playing flag and then, depending on the end type, deactivates or destroys the object,
 * so m_EndType matters only when m_Loop is false.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 在Image上逐帧播放Sprite序列
/// </summary>
[RequireComponent(typeof(Image))]
public class PlayFrameBySprites : MonoBehaviour
{
    public Sprite[] m_Sprites;
    public float m_FrameTime = 0.1f;
    public PlayFrameType m_PlayType;
    /// <summary>
    /// 不循环时播完的处理
    /// </summary>
    public PlayFrameEndType m_EndType;
    public bool m_Loop = true;

    private Image m_Image;
    private int m_Index;
    private int m_Direction = 1;
    private float m_Timer;
    private bool m_Playing;

    private void Awake()
    {
        m_Image = GetComponent<Image>();
    }

    private void OnEnable()
    {
        Play();
    }

    /// <summary>
    /// 从第一帧开始播放
    /// </summary>
    public void Play()
    {
        m_Index = 0;
        m_Timer = 0;
        m_Direction = 1;
        m_Playing = m_Sprites.Length > 0;
        if (m_Playing)
        {
            m_Image.sprite = m_Sprites[0];
        }
    }

    public void Stop()
    {
        m_Playing = false;
    }

    private void Update()
    {
        if (!m_Playing)
        {
            return;
        }
        m_Timer += Time.deltaTime;
        // Several frames can pass in one update, and the remainder carries over. For example, with
        // a frame time of 0.1 and a delta of 0.25, two frames advance and 0.05 is kept. The
        // m_Playing check stops the loop once End has run inside NextFrame.
        while (m_Playing && m_Timer >= m_FrameTime)
        {
            m_Timer -= m_FrameTime;
            NextFrame();
        }
    }

    private void NextFrame()
    {
        int next = m_Index + m_Direction;
        if (next < 0 || next >= m_Sprites.Length)
        {
            //PingPong播到尾帧后往回播，回到首帧算播完一次
            if (m_PlayType == PlayFrameType.PingPong && m_Direction > 0)
            {
                m_Direction = -1;
                // With three sprites, the indices run 0,1,2,1,0. At the next step, looping sends
                // the index up again, and no looping calls End. With a single sprite, Max keeps
                // the index at 0.
                next = Mathf.Max(m_Index - 1, 0);
            }
            else if (!m_Loop)
            {
                End();
                return;
            }
            else if (m_PlayType == PlayFrameType.PingPong)
            {
                m_Direction = 1;
                next = Mathf.Min(m_Index + 1, m_Sprites.Length - 1);
            }
            else
            {
                next = 0;
            }
        }
        m_Index = next;
        m_Image.sprite = m_Sprites[m_Index];
    }

    private void End()
    {
        m_Playing = false;
        switch (m_EndType)
        {
            case PlayFrameEndType.Disable:
                gameObject.SetActive(false);
                break;
            case PlayFrameEndType.Destroy:
                Destroy(gameObject);
                break;
        }
    }
}
