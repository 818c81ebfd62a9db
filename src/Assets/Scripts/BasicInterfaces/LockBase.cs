/*
 * Base for lock puzzles shown in a bag pop-up. Init wires each trigger's Button to
 * Btn_TriggerClick with that trigger's index, and Start runs Init only if nothing called it first.
 * Subclasses decide when input is right and call LockOpen, which deletes the listed bag items,
 * applies each configured hide, show, visibility and raycast change, optionally closes the pop
 * after half a second, and sends m_OperationName to the current level with the parameter string.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class LockBase : BagPopBase
{
    /// <summary>
    /// 触发器，点击时调用Btn_TriggerClick(int 索引).
    /// </summary>
    public Image[] m_Triggers;
    /// <summary>
    /// 开锁成功时隐藏掉的image.
    /// </summary>
    public Image[] m_HideImages;
    /// <summary>
    /// 开锁成功时设置raycastTarget = false的image.
    /// </summary>
    public Image[] m_RayCastFalseImages;
    /// <summary>
    /// 开锁成功显示出来的image.
    /// </summary>
    public Image[] m_ShowImages;
    /// <summary>
    /// 开锁成功时设置raycastTarget = true的image.
    /// </summary>
    public Image[] m_RayCastTrueImages;
    /// <summary>
    /// 开锁成功时设置为InVisiable的image.
    /// </summary>
    public Image[] m_InVisiableImages;
    /// <summary>
    /// 开锁成功时设置为Visiable的image.
    /// </summary>
    public Image[] m_VisiableImages;
    /// <summary>
    /// 开锁对象，调用LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName, 参数)
    /// </summary>
    public string m_OperationName;
    /// <summary>
    /// 是否关闭面板.
    /// </summary>
    public bool m_CompleteClose;
    /// <summary>
    /// 打开锁成功后删除的物体.
    /// </summary>
    public string[] m_DeleteItemNames;

    /// <summary>
    /// Set by LockOpen and not cleared in this class.
    /// </summary>
    internal bool m_LockOpend;
    /// <summary>
    /// Stops Start from running Init a second time, which would add a duplicate click listener to
    /// each trigger.
    /// </summary>
    private bool m_Inited;

    private void Start()
    {
        if (m_Inited) return;
        Init();
    }

    public override void Init(params object[] paramters)
    {
        m_Inited = true;
        base.Init(paramters);
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // A per-iteration copy; the loop variable itself is shared, so capturing it would pass
            // m_Triggers.Length to every listener.
            int j = i;
            // Each trigger image needs a Button component on the same object.
            m_Triggers[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                Btn_TriggerClick(j);
            });
        }
    }

    public virtual void LockOpen(string paramters = null)
    {
        m_LockOpend = true;
        var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            bag.DeleteItem(m_DeleteItemNames[i]);
        }

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // Triggers stop taking clicks so a solved lock ignores further input.
            m_Triggers[i].raycastTarget = false;
        }
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Hide();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Show();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            Extension.Visiable(m_VisiableImages[i]);
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            Extension.InVisiable(m_InVisiableImages[i]);
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].GetComponent<Image>().raycastTarget = false;
        }
        if (m_CompleteClose)
        {
            // The delayed close is skipped when the pop has already been hidden, for example
            // closed by the player within the half second.
            CoroutineManager.Instance.DelayTime(0.5f, () =>
            {
                if (gameObject.activeInHierarchy)
                {
                    LevelManager.Instance.ClosePop();
                }
            });
        }
        // DontRequireReceiver means a level without a method of this name raises no error. This
        // runs right away, before the delayed close.
        LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName, paramters, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Does nothing by default; subclasses turn trigger presses into key input.
    /// </summary>
    public virtual void Btn_TriggerClick(int index)
    {

    }
}
