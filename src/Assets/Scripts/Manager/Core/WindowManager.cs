/*
 * Opens and closes UI windows named by the WindowName enum. Init starts an asynchronous prefab
 * load for every enum name so that prefabs are cached before use. OpenWindow falls back to a
 * synchronous load when a prefab is not cached yet. Each window is instantiated once, parented
 * under the UIRoot panel for its depth, and reused on later opens, and closing only calls Close
 * while keeping the instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    #region Private Fields

    private static WindowManager m_Instance;

    private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
    private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// 实例
    /// </summary>
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }

    #endregion Public Properties

    #region Public Methods

    public void Init()
    {
        LoadFinishCallBack m_LoadFinish = (asset) =>
        {
            // The lock and the ContainsKey check share the cache with OpenWindow, which may
            // already have added the same prefab through a synchronous load.
            lock (m_WindowPrefabDic)
            {
                if (m_WindowPrefabDic.ContainsKey(asset.name))
                {
                    return;
                }
                m_WindowPrefabDic.Add(asset.name, asset as GameObject);
            }
        };
        var m_WindowNames = System.Enum.GetNames(typeof(WindowName));
        for (int i = 0; i < m_WindowNames.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, m_WindowNames[i], m_LoadFinish));
        }
    }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        if (!m_WindowDic.TryGetValue(Name, out var m_Window))
        {
            GameObject m_WindowPrefab;
            lock (m_WindowPrefabDic)
            {
                if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out m_WindowPrefab))
                {
                    m_WindowPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_WindowPrefabDic.Add(Name.ToString(), m_WindowPrefab);
                }
            }
            m_Window = Instantiate(m_WindowPrefab).GetComponent<WindowBase>();
            // m_Depth, cast to int, indexes UIRoot's window panels, so each depth value needs a
            // matching panel.
            m_Window.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)m_Window.m_Depth], false);
            m_WindowDic.Add(Name, m_Window);
            m_Window.Init(Name);
        }
        m_Window.Open();
        // The cast throws if T does not match the stored window's actual type.
        return (T)m_Window;
    }

    public void CloseWindow(WindowName Name)
    {
        if (!m_WindowDic.TryGetValue(Name, out var m_Window))
        {
            return;
        }
        m_Window.Close();
    }

    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        if (!m_WindowDic.TryGetValue(Name, out var m_Window))
        {
            // Returns null only for a window that was never opened, not for one that is merely
            // closed.
            return null;
        }
        return (T)m_Window;
    }

    #endregion Public Methods

}
