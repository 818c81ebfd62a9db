/*
 * Shows the current level's step-by-step hints, each with a picture and text, and lets the player
 * page through them. Each hint has a key such as L2H0, made from the level's enum number and the
 * hint index. RefreshHint either shows the hint at the current index and pauses the game, or, for
 * a locked hint, closes the window and asks for a rewarded ad or an appraisal. Unlocking runs
 * through GetHintCallback, which records the unlock and calls RefreshHint again.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Window_Tip : WindowBase
{
    public Image m_HintPic;
    public Image[] m_NextPrevs;
    public Image m_WatchADSign;
    public Text m_HintText;

    private string m_LevelName;
    private int m_HintIndex;
    private int m_HintMax;
    private LevelBase m_LevelNow;

    /// <summary>
    /// Open does not call base.Open itself; RefreshHint does that only when the starting hint is
    /// unlocked.
    /// </summary>
    public override void Open()
    {
        m_LevelNow = LevelManager.Instance.m_LevelNow;
        // Starts on the hint for the level's current step.
        m_HintIndex = LevelManager.Instance.m_LevelNow.m_StepNow;
        m_LevelName = "L" + (int)LevelManager.Instance.m_LevelNow.m_LevelName;
        m_HintMax = LevelManager.Instance.m_LevelNow.m_StepMax;
        RefreshHint();
    }

    public override void Close()
    {
        base.Close();
        // Undoes the pause that RefreshHint applies while a hint is on screen.
        Time.timeScale = 1;
        GameDataManager.Guide = true;
    }

    /// <summary>
    /// 看广告提示回调
    /// </summary>
    /// <param name="keyName"></param>
    public void GetHintCallback(string keyName)
    {
        string countKey = m_LevelName + "Count";
        int count = GameDataManager.GetAdCount(countKey) + 1;
        // A count reaching 3 unlocks every hint from the current index up to the level's last
        // step. That count is not saved. For example, with no saved count the first ad stores 1
        // and unlocks only this key.
        if (count >= 3)
        {
            UIRoot.Instance.ShowFloatingText("已获得全部提示");
            for (int i = m_HintIndex; i < m_LevelNow.m_StepMax; i++)
            {
                GameDataManager.SetHint(string.Format("{0}H{1}", m_LevelName, i));
            }
        }
        else
        {
            GameDataManager.SetAdCount(countKey, count.ToString());
            GameDataManager.SetHint(keyName);
        }
        RefreshHint();
    }

    /// <summary>
    /// 刷新提示
    /// </summary>
    public void RefreshHint()
    {
        string keyName = m_LevelName + "H" + m_HintIndex;
        // A locked hint closes the window, which also sets the time scale back to 1, before an ad
        // or appraisal is requested.
        if (!GameDataManager.GetAllAnswer && !GameDataManager.GetHint(keyName))
        {
            Close();
            if (GameDataManager.IsTipAD)
            {
                if (AppConst.HideAppraise)
                {
                    AdManager.Instance.ShowRewardAd(() =>
                    {
                        GetHintCallback(keyName);
                    });
                }
                else if (GameDataManager.IsAppraise)
                {
                    AdManager.Instance.ShowRewardAd(() =>
                    {
                        GetHintCallback(keyName);
                    });
                }
                else
                {
                    // Until the player has appraised, with the appraisal prompt not hidden, the
                    // common window shows an appraisal request instead of going straight to an ad.
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraise(keyName, () =>
                    {
                        GetHintCallback(keyName);
                    });
                }
                
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowWatchAd(keyName, () =>
                {
                    GetHintCallback(keyName);
                });
            }
            return;
        }
        else
        {
            m_HintPic.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, keyName);
            m_HintText.text = LanguageManager.Instance.GetString(keyName);
            // Index 1 is the previous button, hidden on the first hint; index 0 is the next
            // button, hidden on the last hint.
            if (m_HintIndex <= 0)
                m_NextPrevs[1].enabled = false;
            else
                m_NextPrevs[1].enabled = true;
            if (m_HintIndex >= m_HintMax - 1)
            {
                m_NextPrevs[0].enabled = m_WatchADSign.enabled = false;
            }
            else
            {
                m_NextPrevs[0].enabled = true;
                if (GameDataManager.GetAllAnswer)
                    m_WatchADSign.enabled = false;
                else if (GameDataManager.GetHint(m_LevelName + "H" + (m_HintIndex + 1)))
                    m_WatchADSign.enabled = false;
                else
                    m_WatchADSign.enabled = true;
            }
        }

        // Gameplay stays paused while a hint is shown.
        Time.timeScale = 0;
        base.Open();
    }

    public void Btn_NextPrev(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1f);
        // index is added as given, so a button passing 1 pages forward and -1 back. Paging onto a
        // locked hint closes the window and asks for an ad.
        m_HintIndex += index;
        RefreshHint();
    }
}
