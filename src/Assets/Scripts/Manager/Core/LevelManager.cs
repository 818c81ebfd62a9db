/*
 * Switches between level prefabs and manages the panels and pop-ups shown over the current level.
 * Level and bag-pop prefabs are loaded from the prefabs bundle on first use and placed under
 * UIRoot's level or pop panel, which Init must copy before any level opens. Panels sit on a stack
 * so ClosePanel closes the newest one, while pops sit in an ordered list whose last entry is the
 * top pop. Closing a level destroys every level, pop and bag-pop instance, so the next open builds
 * fresh objects.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡管理器，用来实现多个关卡切换
/// </summary>
public class LevelManager : MonoBehaviour
{
    #region Private Fields

    private static LevelManager m_Instance;

    /// <summary>
    /// Prefab cache keyed by level name. Neither CloseLevelNow nor ClearAll clears it, so each
    /// level prefab is loaded from the bundle only once.
    /// </summary>
    private Dictionary<string, GameObject> m_LevelPrefabDic = new Dictionary<string, GameObject>();
    private Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();
    private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();

    /// <summary>
    /// Live level instances. OpenLevel closes the current level before adding, so this holds at
    /// most one level at a time.
    /// </summary>
    private Dictionary<LevelName, LevelBase> m_LevelDic = new Dictionary<LevelName, LevelBase>();

    private Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();//关闭PanelStack

    private List<PopBase> m_OpenedPops = new List<PopBase>();

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// 单例
    /// </summary>
    public static LevelManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Created lazily as a component on GameManager's object, so GameManager.Instance
                // must already exist.
                m_Instance = GameManager.Instance.gameObject.AddComponent<LevelManager>();
            }
            return m_Instance;
        }
    }

    public RectTransform m_LevelPanel { get; private set; }

    public RectTransform m_PopPanel { get; private set; }

    public LevelBase m_LevelNow { get; private set; }

    #endregion Public Properties

    #region Public Methods

    public void Init()
    {
        m_LevelPanel = UIRoot.Instance.m_LevelPanel;
        m_PopPanel = UIRoot.Instance.m_PopPanel;
    }

    /// <summary>
    /// 打开指定关卡
    /// </summary>
    public void OpenLevel(LevelName Name)
    {
        // CloseLevelNow destroys the level instance, so reopening the same level still goes
        // through the instantiate path below.
        if (m_LevelNow != null)
        {
            CloseLevelNow();
        }

        if (!m_LevelDic.TryGetValue(Name, out var m_LevelBase))
        {
            if (!m_LevelPrefabDic.TryGetValue(Name.ToString(), out var m_LevelPrefab))
            {
                m_LevelPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                m_LevelPrefabDic.Add(Name.ToString(), m_LevelPrefab);
            }
            m_LevelBase = Instantiate(m_LevelPrefab).GetComponent<LevelBase>();
            m_LevelBase.transform.SetParent(m_LevelPanel, false);
            m_LevelBase.Init(Name);
            m_LevelDic.Add(Name, m_LevelBase);
        }
        m_LevelNow = m_LevelBase;
        m_LevelBase.OnOpen();
    }

    /// <summary>
    /// 关闭当前关卡
    /// </summary>
    public void CloseLevelNow()
    {
        // Precondition: a level must be open, because OnClose is called on m_LevelNow directly.
        m_LevelNow.OnClose();
        foreach (var item in m_LevelDic.Values)
        {
            Destroy(item.gameObject);
        }

        foreach (var item in m_PopDic.Values)
        {
            Destroy(item.gameObject);
        }

        foreach (var item in m_BagPopDic.Values)
        {
            Destroy(item.gameObject);
        }

        m_PopDic.Clear();
        m_BagPopDic.Clear();
        m_LevelDic.Clear();
        m_LevelNow = null;
    }

    /// <summary>
    /// 弹出面板
    /// </summary>
    public void OpenPanel(PanelBase PanelBase)
    {
        m_PanelCloseStacks.Push(PanelBase);

        // Index 0 of m_IsDrakOpenClose selects a black transition on open. OnOpen then runs inside
        // the callback, after the cover is shown, and the cover is hidden straight after.
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.OnOpen();
                UIRoot.Instance.HideBlack();
            });
        }
        else
        {
            PanelBase.OnOpen();
        }
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void ClosePanel()
    {
        // The panel leaves the stack before it closes, so it is no longer tracked even while its
        // dark transition is still running.
        var PanelBase = m_PanelCloseStacks.Pop();

        if (PanelBase.m_IsDrakOpenClose[1])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.OnClose();
                UIRoot.Instance.HideBlack();
            });
        }
        else
        {
            PanelBase.OnClose();
        }
    }

    /// <summary>
    /// 展示指定PopUI
    /// </summary>
    public void OpenPop(PopBase PopBase)
    {
        // Pops are registered by GameObject name. A second object with the same name is not added
        // to the dictionary, but it is still opened.
        if (!m_PopDic.ContainsKey(PopBase.name))
        {
            m_PopDic.Add(PopBase.name, PopBase);
            PopBase.transform.SetParent(m_PopPanel, false);
        }
        // Remove followed by Add moves an already open pop to the top, so the same pop never
        // appears twice in the list.
        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);
        PopBase.OnOpen();
        UIRoot.Instance.ShowPops();
    }

    /// <summary>
    /// 打开背包中的弹窗
    /// </summary>
    public void OpenBagPop(string BagPopName)
    {
        if (!m_BagPopDic.TryGetValue(BagPopName, out var PopBase))
        {
            var m_Prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, BagPopName);
            PopBase = Instantiate(m_Prefab).GetComponent<BagPopBase>();
            m_BagPopDic.Add(BagPopName, PopBase);
            PopBase.Init(BagPopName);
            PopBase.transform.SetParent(m_PopPanel, false);
        }

        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);
        PopBase.OnOpen();
        UIRoot.Instance.ShowPops();
    }

    /// <summary>
    /// 关闭当前Pop
    /// </summary>
    public void ClosePop()
    {
        // Expects at least one open pop. The top pop is closed and removed, and the pop layer
        // hides only once the list is empty.
        m_OpenedPops[m_OpenedPops.Count - 1].OnClose();
        m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);

        if (m_OpenedPops.Count <= 0)
        {
            UIRoot.Instance.HidePops();
        }
    }

    /// <summary>
    /// 关闭所有Panel
    /// </summary>
    public void CloseAllPanel()
    {
        while (m_PanelCloseStacks.Count > 0)
        {
            m_PanelCloseStacks.Pop().OnClose();
        }
    }

    /// <summary>
    /// 关闭所有Pop
    /// </summary>
    public void CloseAllPop()
    {
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            m_OpenedPops[i].OnClose();
        }
        m_OpenedPops.Clear();
        UIRoot.Instance.HidePops();
    }

    /// <summary>
    /// 清除所有Panel和Pop
    /// </summary>
    public void ClearAll()
    {
        // Unlike CloseLevelNow, this does not call OnClose or reset m_LevelNow.
        foreach (var item in m_LevelDic)
        {
            Destroy(item.Value.gameObject);
        }

        foreach (var item in m_BagPopDic)
        {
            Destroy(item.Value.gameObject);
        }

        foreach (var item in m_PopDic)
        {
            Destroy(item.Value.gameObject);
        }

        m_BagPopDic.Clear();
        m_LevelDic.Clear();
        m_PopDic.Clear();
    }

    /// <summary>
    /// 销毁一个Bag中的弹窗
    /// </summary>
    public void DestroyBagPop(string Name)
    {
        // Unknown names are ignored. After removal, the next OpenBagPop for that name loads and
        // instantiates it again.
        if (m_BagPopDic.ContainsKey(Name))
        {
            Destroy(m_BagPopDic[Name].gameObject);
            m_BagPopDic.Remove(Name);
        }
    }

    #endregion Public Methods

}
