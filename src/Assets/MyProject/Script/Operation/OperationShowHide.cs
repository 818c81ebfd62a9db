/*
 * Click operation whose Execute, after the base item changes, instantly hides and shows the listed
 * images and turns raycast hits on or off. When m_StepNow isn't -1, it also writes that value to
 * the current level's step. Do sends its level message after this, so the handler sees the new
 * step.
 */
using UnityEngine;
using UnityEngine.UI;

public class OperationShowHide : OperationClick
{
    public Image[] m_InVisiable;

    public Image[] m_Visiable;

    public Image[] m_Raycast;

    public Image[] m_InRaycast;

    public int m_StepNow = -1;

    protected override void Execute()
    {
        base.Execute();

        // Images are hidden before they are shown, so an image in both lists ends visible.
        // Raycasts are enabled before they are disabled, so an image in both raycast lists ends
        // unclickable.
        for (int i = 0; i < m_InVisiable.Length; i++)
        {
            m_InVisiable[i].InVisiable();
        }

        for (int i = 0; i < m_Visiable.Length; i++)
        {
            m_Visiable[i].Visiable();
        }

        for (int i = 0; i < m_Raycast.Length; i++)
        {
            m_Raycast[i].raycastTarget = true;
        }

        for (int i = 0; i < m_InRaycast.Length; i++)
        {
            m_InRaycast[i].raycastTarget = false;
        }

        if (m_StepNow != -1)
        {
            LevelManager.Instance.m_LevelNow.m_StepNow = m_StepNow;
        }
    }
}
