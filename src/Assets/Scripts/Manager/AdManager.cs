/*
 * Lazily created singleton that manages the game's ads, using ByteDance through ByteDanceManager
 * first and Unity Ads as the fallback. ByteDance callbacks only enqueue a ByteDanceInfo value.
 * Update drains that queue and reacts to each value in arrival order: it reopens the start window
 * after the splash, retries failed loads with growing delays, pauses or resumes around videos and
 * runs the reward callback. Update also keeps an offline tip on screen from level 2 onward.
 * m_ShowPause gates whether a video start may pause the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    private static AdManager m_Instance;
    /// <summary>
    /// The component is added on first access to the GameManager's GameObject, so that object must
    /// exist by then.
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }


    /// <summary>
    /// Filled by the OnByteDance* callbacks and emptied in Update.
    /// </summary>
    Queue<ByteDanceInfo> m_ByteDanceInfo = new Queue<ByteDanceInfo>();
    Vector2 m_ByteDanceBannerSize = new Vector2();
    /// <summary>
    /// Retry delays in seconds, each starting at 3 and doubling per failure up to 60.
    /// </summary>
    int m_ByteDanceBannerDelayTime = 3;
    int m_ByteDanceRewardDelayTime = 3;
    int m_ByteDanceVideoDelayTime = 3;
    /// <summary>
    /// Stored only when a reward ad actually starts showing. It is cleared after a ByteDance Reward
    /// event runs it.
    /// </summary>
    Action m_RewardVideoFinish;
    internal bool m_ShowPause;
    IEnumerator DelayPauseCoroutine(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        m_ShowPause = true;
    }
    /// <summary>
    /// Restarts the timer and sets m_ShowPause false, so a pause request is ignored until the given
    /// number of real-time seconds has passed.
    /// </summary>
    public void DelayPause(int time)
    {
        StopCoroutine("DelayPauseCoroutine");
        StartCoroutine("DelayPauseCoroutine", time);
        m_ShowPause = false;
    }
    private void OnApplicationPause(bool pauseStatus)
    {
        PauseGame(pauseStatus);
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    private void PauseGame(bool value)
    {
        // Pausing is skipped during loading or while m_ShowPause is false. Resuming always unmutes
        // and restores timeScale 1.
        if (value)
        {
            if (UIRoot.Instance.m_LoadingBg.raycastTarget || !m_ShowPause)
            {
                return;
            }
            SoundManager.Instance.Mute(true);
            Time.timeScale = 0;
        }
        else
        {
            SoundManager.Instance.Mute(false);
            Time.timeScale = 1;
        }
    }

    void Update()
    {
        lock (m_ByteDanceInfo)
        {
            // Every queued event is handled in the same frame.
            while (m_ByteDanceInfo.Count > 0)
            {
                switch (m_ByteDanceInfo.Dequeue())
                {
                    case ByteDanceInfo.SplashClose:
                        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
                        break;
                    case ByteDanceInfo.BannerLoadFailed:
                        // Each retry uses the current delay, and the delay then doubles for the
                        // next failure. From 3 the delays run 3, 6, 12, 24, 48, 60, 60, and so on,
                        // because Clamp caps the doubled value at 60.
                        CoroutineManager.Instance.DelayRealTime(m_ByteDanceBannerDelayTime, () =>
                        {
                            ByteDanceManager.LoadBanner(AppConst.ByteDanceMedID, (int)m_ByteDanceBannerSize.x, (int)m_ByteDanceBannerSize.y, 0, 0);
                        });
                        m_ByteDanceBannerDelayTime = Mathf.Clamp(m_ByteDanceBannerDelayTime * 2, m_ByteDanceBannerDelayTime, 60);
                        break;
                    case ByteDanceInfo.InterLoadFailed:
                        CoroutineManager.Instance.DelayRealTime(m_ByteDanceVideoDelayTime, () =>
                        {
                            ByteDanceManager.LoadInterVideo(AppConst.ByteDanceInterID, (int)ScreenOrientation.Portrait);
                        });
                        m_ByteDanceVideoDelayTime = Mathf.Clamp(m_ByteDanceVideoDelayTime * 2, m_ByteDanceVideoDelayTime, 60);
                        break;
                    case ByteDanceInfo.RewrdLoadFailed:
                        CoroutineManager.Instance.DelayRealTime(m_ByteDanceRewardDelayTime, () =>
                        {
                            ByteDanceManager.LoadRewardVideo(AppConst.ByteDanceRewardVideoID, (int)ScreenOrientation.Portrait);
                        });
                        m_ByteDanceRewardDelayTime = Mathf.Clamp(m_ByteDanceRewardDelayTime * 2, m_ByteDanceRewardDelayTime, 60);
                        break;
                    case ByteDanceInfo.VideoStart:
                        PauseGame(true);
                        break;
                    case ByteDanceInfo.VideoClose:
                        PauseGame(false);
                        break;
                    // Clearing the callback makes it run once even when both OnByteDanceReward and
                    // OnByteDanceVideoClose enqueue Reward.
                    case ByteDanceInfo.Reward:
                        if (m_RewardVideoFinish != null)
                        {
                            m_RewardVideoFinish();
                            m_RewardVideoFinish = null;
                        }
                        break;
                }
            }
        }

        // From level 2 on, an offline device keeps the Window_CW tip on top, raising it if it is
        // already open instead of opening another.
        if (Application.internetReachability == NetworkReachability.NotReachable && GameDataManager.LevelNow >= 2)
        {
            Window_CW showCW = WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW);
            if (showCW != null && showCW.gameObject.activeInHierarchy)
            {
                showCW.transform.SetAsLastSibling();
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowNetTip(() =>
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable) return;
                    // When the tip's callback runs online, all three retry delays are reset to 0.
                    m_ByteDanceBannerDelayTime = m_ByteDanceRewardDelayTime = m_ByteDanceVideoDelayTime = 0;
                });
            }
        }
    }


    private enum ByteDanceInfo
    {
        BannerLoadFailed,
        InterLoadFailed,
        RewrdLoadFailed,
        VideoStart,
        VideoClose,
        Reward,
        SplashClose
    }


    public void Init()
    {
        ByteDanceManager.Init(AppConst.ByteDanceAppID);
        int width, height;
        // Screen size in inches (pixels / dpi), taking the smaller side. For example, 1080×1920 at
        // 480 dpi gives 2.25, so the banner is requested at 720/2.25 = 320 by 600/2.25 = 266.
        float dp = Mathf.Min(Screen.width / Screen.dpi, Screen.height / Screen.dpi);
        width = (int)(720 / dp);
        height = (int)(600 / dp);
        m_ByteDanceBannerSize = new Vector2(width, height);

        LoadByteDanceAD();

        UnityEngine.Advertisements.Advertisement.Initialize(AppConst.UnityAdId);
    }


    #region ByteDance
    void LoadByteDanceAD()
    {
        ByteDanceManager.LoadSplash(AppConst.ByteDanceSplashID);
        ByteDanceManager.LoadRewardVideo(AppConst.ByteDanceRewardVideoID, (int)ScreenOrientation.Portrait);
        ByteDanceManager.LoadInterVideo(AppConst.ByteDanceInterID, (int)ScreenOrientation.Portrait);
        ByteDanceManager.LoadBanner(AppConst.ByteDanceMedID, (int)m_ByteDanceBannerSize.x, (int)m_ByteDanceBannerSize.y, 0, 0);
    }

    public void ShowBanner()
    {
        if (ByteDanceManager.ShowBanner(AppConst.ByteDanceMedID))
        {
        }
    }

    public void HideBanner()
    {
        ByteDanceManager.HideBanner(AppConst.ByteDanceMedID);
    }

    /// <summary>
    /// Returns false until three levels have been passed, then tries ByteDance and then Unity Ads.
    /// Showing either one resets the counter and allows pausing.
    /// </summary>
    public bool ShowInter()
    {
        if (GameDataManager.PassLevelCount < 3)
        {
            return false;
        }
        if (ByteDanceManager.ShowInter(AppConst.ByteDanceInterID) == true)
        {

        }
        else if (UnityEngine.Advertisements.Advertisement.IsReady(AppConst.UnityInterPlaceId))
        {
            UnityEngine.Advertisements.ShowOptions op = new UnityEngine.Advertisements.ShowOptions();
            op.resultCallback += HandleInterResult;
            UnityEngine.Advertisements.Advertisement.Show(AppConst.UnityInterPlaceId, op);
        }
        else
        {
            return false;
        }
        m_ShowPause = true;
        GameDataManager.PassLevelCount = 0;

        return true;
    }

    /// <summary>
    /// The callback is kept only if some ad starts. Otherwise the not-ready window opens and the
    /// callback is dropped.
    /// </summary>
    public void ShowRewardAd(Action FinishCallBack = null)
    {
        if (ByteDanceManager.ShowReward(AppConst.ByteDanceRewardVideoID) == true)
        {
        }
        else if (UnityEngine.Advertisements.Advertisement.IsReady(AppConst.UnityRewardPlaceId))
        {
            UnityEngine.Advertisements.ShowOptions op = new UnityEngine.Advertisements.ShowOptions();
            op.resultCallback += HandleRewardResult;
            UnityEngine.Advertisements.Advertisement.Show(AppConst.UnityRewardPlaceId, op);
        }
        else
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowADNotReady();
            return;
        }
        m_ShowPause = true;
        m_RewardVideoFinish = FinishCallBack;
    }

    /// <summary>
    /// Every Unity interstitial result resumes the game.
    /// </summary>
    public void HandleInterResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Failed:
                PauseGame(false);
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                PauseGame(false);
                break;
            case UnityEngine.Advertisements.ShowResult.Finished:
                PauseGame(false);
                break;
        }
    }

    public void HandleRewardResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Failed:
                PauseGame(false);
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                PauseGame(false);
                break;
            case UnityEngine.Advertisements.ShowResult.Finished:
                PauseGame(false);
                // Unity rewards pay out only on Finished, never on Failed or Skipped.
                if (m_RewardVideoFinish != null)
                    m_RewardVideoFinish();
                break;
        }
    }




    /// <summary>
    /// 加载Banner失败回调
    /// </summary>
    public void OnByteDanceBannerLoadFailed(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.BannerLoadFailed);
    }
    /// <summary>
    /// 加载视频失败回调
    /// </summary>
    public void OnByteDanceInterVideoLoadFailed(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.InterLoadFailed);
    }
    /// <summary>
    /// 加载视频失败回调
    /// </summary>
    public void OnByteDanceRewardVideoLoadFailed(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.RewrdLoadFailed);
    }

    public void OnByteDanceVideoStart(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.VideoStart);
    }

    /// <summary>
    /// For the reward video, Reward is queued ahead of VideoClose, so the callback runs before the
    /// game is unpaused in the same drain.
    /// </summary>
    public void OnByteDanceVideoClose(string codeId)
    {
        if (codeId.Equals(AppConst.ByteDanceRewardVideoID))
        {
            m_ByteDanceInfo.Enqueue(ByteDanceInfo.Reward);
        }
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.VideoClose);
    }

    public void OnByteDanceReward(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.Reward);
    }

    public void OnByteDanceSplashClose(string codeId)
    {
        m_ByteDanceInfo.Enqueue(ByteDanceInfo.SplashClose);
    }
    #endregion
}
