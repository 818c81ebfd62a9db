/*
 * Base behaviour for a level screen. Init stores the level id, stretches the listed rects to
 * UIRoot's full-screen scale and size, takes the DragPanel from the first child, allocates one
 * done-flag per step and writes the level title into the bag window. OnOpen and OnClose show or
 * hide the level; closing also shuts every panel and pop and empties the bag. Failed and Success
 * share one path: stop popups, dragging and input, wait, capture the screen for sharing, then open
 * the result window in the matching state.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBase : MonoBehaviour
{
    public RectTransform[] m_FullScreenScaleTrans;
    public RectTransform[] m_FullScreenSizeTrans;

    public int m_StepMax;
    public int m_StepNow
    {
        // Returns the index of the first unfinished step, or the last index when every step is
        // done: flags [T,T,F] give 2, and [T,T,T] also give 2. Needs Init to have allocated
        // m_Steps.
        get
        {
            for (int i = 0; i < m_Steps.Length; i++)
            {
                if (!m_Steps[i])
                {
                    return i;
                }
            }
            return m_Steps.Length - 1;
        }
        set
        {
            // Marks the step done. A value outside 0..m_StepMax-1 throws. The hint key joins the
            // numeric level and the step, so level 2, step 1 gives "L2H1".
            m_Steps[value] = true;
            string hint = "L" + (int)m_LevelName + "H" + value;
            GameDataManager.SetHint(hint);
        }
    }

    public LevelName m_LevelName { get; private set; }

    protected DragPanel m_DragPanel;
    protected bool[] m_Steps;

    public virtual void Init(LevelName levelName)
    {
        m_LevelName = levelName;
        for (int j = 0; j < m_FullScreenScaleTrans.Length; j++)
        {
            m_FullScreenScaleTrans[j].localScale = UIRoot.Instance.m_FullScreenScale;
        }
        for (int i = 0; i < m_FullScreenSizeTrans.Length; i++)
        {
            m_FullScreenSizeTrans[i].sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }

        // The level's first child must carry the DragPanel; MoveDragPanel, Failed and Success all
        // use it.
        m_DragPanel = transform.GetChild(0).GetComponent<DragPanel>();
        m_Steps = new bool[m_StepMax];

        // The title shows a one-based number and takes its text from key level+300, so level 0
        // shows "No.1" with the string for key "300".
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).m_BagText.text = "No." + ((int)levelName + 1) + "——" + LanguageManager.Instance.GetString(((int)levelName + 300).ToString());
    }

    public virtual void OnOpen()
    {
        // Last sibling draws above the other levels under the same parent.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    public virtual void OnClose()
    {
        gameObject.SetActive(false);
        LevelManager.Instance.CloseAllPanel();
        LevelManager.Instance.CloseAllPop();
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).ClearBag();
    }

    public void MoveDragPanel(float targetPos, bool canDrag = false, float time = 0.1f)
    {
        m_DragPanel.Move(targetPos, canDrag, time);
    }
    public void Failed(float time = 2)
    {
        LevelManager.Instance.CloseAllPop();
        m_DragPanel.m_CanDrag = false;
        // Turning on raycasts on the loading background blocks clicks until the result window
        // opens.
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;

        // The result window opens only after the delay and after the share capture calls back.
        CoroutineManager.Instance.DelayTime(time, () =>
        {
            UIRoot.Instance.CaptureShare(() =>
            {
                WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed();
            });
        });
    }
    public void Success(float time = 2)
    {
        LevelManager.Instance.CloseAllPop();
        m_DragPanel.m_CanDrag = false;
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;

        CoroutineManager.Instance.DelayTime(time, () =>
        {
            UIRoot.Instance.CaptureShare(() =>
            {
                WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Success();
            });
        });
    }
}
