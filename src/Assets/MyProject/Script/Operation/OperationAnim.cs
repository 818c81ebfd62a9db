/*
 * Click operation that plays an Animation after the base item changes. With m_CanReverse set, each
 * click switches direction: forward plays at speed 1 and sends <name>Forward to the current level,
 * and backward plays at speed -1 and sends <name>Backward. Without it, every click sends
 * <name>Backward and plays at the clip's current speed.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class OperationAnim : OperationClick
{
    public Animation m_Anim;
    public bool m_CanReverse = false;

    private bool m_NowReverse = false;

    protected override void Execute()
    {
        base.Execute();

        if (m_CanReverse)
        {
            if (m_NowReverse)
            {
                if (m_Anim.isPlaying == false)
                {
                    // A stopped clip played in reverse must start from its end, or it would run
                    // backward from time 0 and end at once.
                    m_Anim[m_Anim.clip.name].normalizedTime = 1;
                }

                m_Anim[m_Anim.clip.name].speed = -1;

                LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Backward", null, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                m_Anim[m_Anim.clip.name].speed = 1;

                LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Forward", null, SendMessageOptions.DontRequireReceiver);
            }

            m_NowReverse = !m_NowReverse;
        }
        else
        {
            LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Backward", null, SendMessageOptions.DontRequireReceiver);
        }

        m_Anim.Play();
    }
}
