/*
 * A panel that asks LevelManager to open it, and shows or hides its GameObject when opened or
 * closed. Init and OnOpen are overridable hooks for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBase : MonoBehaviour
{
    /// <summary>
    /// 暗色开启 和 暗色关闭.
    /// </summary>
    public bool[] m_IsDrakOpenClose = new bool[2];

    public virtual void Btn_Open()
    {
        LevelManager.Instance.OpenPanel(this);
    }
    public virtual void Init()
    {

    }

    public virtual void OnOpen()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnClose()
    {
        gameObject.SetActive(false);
    }
}
