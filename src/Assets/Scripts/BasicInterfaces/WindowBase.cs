/*
 * Base for UI windows: Init records the window's name and fits the listed rects to the UIRoot
 * full-screen size and scale, Open shows the window in front of its siblings, and Close hides it.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public Depth m_Depth;
    public RectTransform[] m_FullScreenSizeTrans;
    public RectTransform[] m_FullScreenScaleTrans;
    public WindowName m_WindowName { get; private set; }
    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;
        for (int i = 0; i < m_FullScreenSizeTrans.Length; i++)
            m_FullScreenSizeTrans[i].sizeDelta = UIRoot.Instance.m_FullScreenSize;
        for (int i = 0; i < m_FullScreenScaleTrans.Length; i++)
            m_FullScreenScaleTrans[i].localScale = UIRoot.Instance.m_FullScreenScale;
    }
    
    public virtual void Open()
    {
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);
        // Moving to the last sibling makes this window draw over the other windows under the same
        // parent.
        transform.SetAsLastSibling();
    }

    public virtual void Close()
    {
        if (gameObject.activeInHierarchy)
            gameObject.SetActive(false);
    }

    public void Btn_CloseWindow()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        // Close is virtual, so a subclass override such as Window_Tip's also runs from this
        // button.
        Close();
    }
}
