/*
 * Loads asset bundles by name from StreamingAssets in coroutines, caches them in a dictionary and
 * hands out assets from them, either at once or through a coroutine with a callback.
 * LoadAssetBundleAsync raises a pending counter that each finished load lowers, so
 * IsLoadAseetBundle tells callers when every requested bundle has arrived. LoadAsset and
 * LoadAssetAsync only find bundles whose load has already finished. The file also holds the shared
 * enums and the callback delegate used across the game.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 资源包管理器，异步加载StreamingAssets下的资源包，按名字取出资源
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    #region Private Fields

    private static AssetBundleManager m_Instance;

    /// <summary>
    /// Keyed by bundle name; a failed load stores null here, which both asset lookups treat the
    /// same as a bundle that was never loaded.
    /// </summary>
    private Dictionary<AssetBundleNames, AssetBundle> m_AssetBundleDic = new Dictionary<AssetBundleNames, AssetBundle>();

    /// <summary>
    /// Number of bundle loads started but not yet finished.
    /// </summary>
    private int m_LoadingCount;

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// 实例
    /// </summary>
    public static AssetBundleManager Instance
    {
        get
        {
            // With no instance yet, the manager is added as a component on the GameManager object
            // the first time it is used.
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 是否还有资源包在加载
    /// </summary>
    public bool IsLoadAseetBundle
    {
        get { return m_LoadingCount > 0; }
    }

    #endregion Public Properties

    #region Public Methods

    public void Init()
    {
        // Init forgets the cached bundles and resets the counter, so it should not run while loads
        // are still pending.
        m_AssetBundleDic.Clear();
        m_LoadingCount = 0;
    }

    /// <summary>
    /// 异步加载资源包
    /// </summary>
    public void LoadAssetBundleAsync(AssetBundleNames Name)
    {
        // The counter goes up before the coroutine starts, so IsLoadAseetBundle is already true
        // when this call returns.
        m_LoadingCount++;
        StartCoroutine(LoadAssetBundleCoroutine(Name));
    }

    /// <summary>
    /// 从资源包中取出资源
    /// </summary>
    public T LoadAsset<T>(AssetBundleNames BundleName, string AssetName) where T : Object
    {
        // Returns null and logs an error both when the bundle is missing or null and when the
        // bundle has no asset of that name and type.
        T m_Asset = null;
        if (m_AssetBundleDic.TryGetValue(BundleName, out var m_AssetBundle) && m_AssetBundle != null)
        {
            m_Asset = m_AssetBundle.LoadAsset<T>(AssetName);
        }
        if (m_Asset == null)
        {
            Debug.LogError(string.Format("资源包{0}中没有资源:{1}", BundleName, AssetName));
        }
        return m_Asset;
    }

    /// <summary>
    /// 异步取出资源，完成时回调
    /// </summary>
    public IEnumerator LoadAssetAsync<T>(AssetBundleNames BundleName, string AssetName, LoadFinishCallBack CallBack) where T : Object
    {
        // This is a coroutine, so a caller has to run it with StartCoroutine. CallBack runs only
        // on success and gets the asset as a plain Object, which the caller casts.
        if (!m_AssetBundleDic.TryGetValue(BundleName, out var m_AssetBundle) || m_AssetBundle == null)
        {
            Debug.LogError(string.Format("资源包{0}没有加载", BundleName));
            yield break;
        }
        var m_Request = m_AssetBundle.LoadAssetAsync<T>(AssetName);
        yield return m_Request;
        if (m_Request.asset == null)
        {
            Debug.LogError(string.Format("资源包{0}中没有资源:{1}", BundleName, AssetName));
            yield break;
        }
        CallBack(m_Request.asset);
    }

    #endregion Public Methods

    #region Private Methods

    private IEnumerator LoadAssetBundleCoroutine(AssetBundleNames Name)
    {
        // The file name is the enum member's name, for example AssetBundleNames.textures loads
        // streamingAssetsPath/textures.
        var m_Request = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, Name.ToString()));
        yield return m_Request;
        if (m_Request.assetBundle == null)
        {
            Debug.LogError("资源包加载失败:" + Name);
        }
        // The result is stored and the counter lowered even on failure, so a missing file does not
        // leave IsLoadAseetBundle stuck at true.
        m_AssetBundleDic[Name] = m_Request.assetBundle;
        m_LoadingCount--;
    }

    #endregion Private Methods

}


/// <summary>
/// Member names are used as the bundle file names in StreamingAssets, so renaming one changes which
/// file is loaded.
/// </summary>
public enum AssetBundleNames
{
    gamedatas,
    textures,
    prefabs,
    sounds,
    others
}

/// <summary>
/// Receives the loaded asset from LoadAssetAsync.
/// </summary>
public delegate void LoadFinishCallBack(Object asset);
public enum Depth
{
    Down,
    Mid,
    Top
}
public enum ItemType
{
    Normal,
    BagPop,
    Combi,
    Split
}
/// <summary>
/// Values are explicit, so inserting a member does not shift the existing numbers.
/// </summary>
public enum LanguageID
{
    BtnYes = 100,
    BtnNo = 101,
    BtnGetAnswer = 102,
    BtnReStart = 103,
    BtnOtherLevel = 104,
    BtnNextLevel = 105,
    BtnContinue = 106,
    BtnRestorePurchase = 107,

    ResultSuccess = 200,
    ResultFailed = 201,

    WatchAdTitle = 202,
    WatchAdContent = 203,

    AppraiseTitle = 204,
    AppraiseContent = 205,

    NetErrorTitle = 206,
    NetErrorContent = 207,

    Exam=208,
    Development=209,

    PurchaseSuccess = 210,
    PurchaseFailed = 211,

    RestoreSuccess = 212,
    RestoreFailed = 213,

    ShopTitle=214,
    GetAllAnswers=215,
    RemoveAd=216,
    ShareContent=217,
    MoreGame=218,

    FinalText=219,

    AdNotReady=220,

    TipNet=221,

    TipHelp=222

}


/// <summary>
/// Declaration order sets the numeric values, and they do not match the names: Level10 is 2 and
/// Level3 is 12. Window_Tip builds hint keys from the number, so Level10's hints use the prefix L2,
/// and reordering members changes every hint key.
/// </summary>
public enum LevelName
{
    Level1,
    Level2,
    Level10,
    Level6,
    Level7,
    Level9,
    Level4,
    Level5,
    Level11,
    Level12,
    Level8,
    Level13,
    Level3,
    Level14,
    Level15,
    Level16,
    Level17,
    Level18,
    Level19,
    Level20,
    Level21,
    Level22,
    Level23,
    Level24,
    Level25,
    Level26
}

public enum PlayFrameEndType
{
    None,
    Disable,
    Destroy
}

public enum PlayFrameType
{
    Forward,
    PingPong
}

public enum SoundName
{
    bgm_main,
    ui_success,
    ui_failed,
    ui_item,
    ui_alert,
    ui_notice,
    effect_naozhong,
    effect_angryc2,
    effect_angrya,
    effect_angryb,
    effect_angryc,
    effect_fengming,
    effect_pant,
    effect_dongcidaci,
    effect_crow,
    effect_angryb2,
    effect_shuhuan,
    effect_dizziness,
    effect_jiandao,
    effect_water,
    effect_trip,
    effect_jerrySmile,
    effect_freeze,
    effect_boom,
    effect_fan,
    effect_shake,
    effect_cfh,
    effect_burn,
    effect_wu,
    effect_cry,
    effect_pa,
    effect_guitar1,
    effect_guitar2,
    effect_hu,
    effect_xiaopi,
    effect_banana,
    effect_jump,
    effect_switch,
    effect_gouchi,
    effect_qiqiubaozha,
    effect_chicken,
    effect_qiaomen,
    effect_angryc3,
    effect_xiadao,
    effect_deng1,
    effect_deng2,
    effect_fire,
    effect_baoqi,
    effect_zxj,
    effect_heng,
    effect_down,
    effect_ai,
    effect_mofabaozha,
    effect_wa,
    effect_chipingguo,
    effect_ks,
    effect_luoshui,
    effect_stick,
    effect_magic,
    effect_magicCircle,
    effect_cry2,
    effect_throw,
    effect_mofa,
    effect_spring,
    effect_monitorCry,
    effect_yao,
    effect_sui,
    effect_zhu,
    effect_biu,
    effect_qingwa,
    effect_hitTable,
    effect_zp,
    effect_niaojiao
}

public enum WindowName
{
    Window_Start,
    Window_Setting,
    Window_Common,
    Window_CW,
    Window_Result,
    Window_Bag,
    Window_Tip,
    Window_Pause
}
