/*
 * Boots the game. On Awake it registers itself as the shared instance and starts loading every
 * asset bundle listed in AssetBundleNames. It then waits frame by frame until loading has
 * finished, and only then builds the UI root and initialises the other managers in a fixed order.
 * StartMission and BackToStart switch between the start window and a level shown with the bag and
 * common windows.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{

    public static GameManager Instance { get; private set; }

    private void Awake()
    {
        // Must be set first, because the LevelManager, SoundManager and WindowManager getters add
        // their components to this object through Instance.
        Instance = this;
        Application.runInBackground = true;
        AssetBundleManager.Instance.Init();
        Array m_AssetBundleNames = Enum.GetValues(typeof(AssetBundleNames));
        for (int i = 0; i < m_AssetBundleNames.Length; i++)
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync((AssetBundleNames)m_AssetBundleNames.GetValue(i));
        }

        StartCoroutine(WaitForLoadAllAssetBundles());
    }

    public void Init()
    {
        // The UI root is created before LevelManager.Init, which copies its level and pop panels.
        Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot")).GetComponent<UIRoot>().Init();
        GameDataManager.Init();
        LanguageManager.Instance.Init();
        SoundManager.Instance.Init();
        WindowManager.Instance.Init();
        LevelManager.Instance.Init();
        AdManager.Instance.Init();
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        GameDataManager.SetHint("L0H0");
        GameDataManager.SetHint("L0H1");
        GameDataManager.SetHint("L1H0");
        GameDataManager.SetHint("L1H1");
    }

    public void StartMission(int LevelIndex)
    {
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        LevelManager.Instance.OpenLevel((LevelName)LevelIndex);
    }

    public void BackToStart()
    {
        LevelManager.Instance.CloseLevelNow();
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    private IEnumerator WaitForLoadAllAssetBundles()
    {
        // Polls once per frame, and Init runs only after the loading flag turns false.
        while (AssetBundleManager.Instance.IsLoadAseetBundle)
        {
            yield return 0;
        }
        Init();
    }

}
