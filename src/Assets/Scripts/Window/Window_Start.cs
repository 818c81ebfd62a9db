/*
 * Start screen with a carousel of level names: two text labels take turns, one sliding out while
 * the other slides in, and the slot after the last level offers more games instead of a level.
 * Open rebuilds the carousel only when saved progress has changed, clamping the shown index to the
 * last level. RefreshLevel moves the carousel and sets which arrows and signs show. Btn_StartGame
 * either starts the shown level or opens the more-games URL. The last three buttons unlock all
 * levels, delete the saved settings file and turn on the on-screen log.
 */
using DG.Tweening;

public class Window_Start : WindowBase
{
    public UnityEngine.UI.Image m_Title;
    public UnityEngine.UI.Image m_Next;
    public UnityEngine.UI.Image m_Pre;
    public UnityEngine.UI.Image[] m_Sign;
    public UnityEngine.UI.Text[] m_LevelNames;
    public UnityEngine.GameObject[] m_AndroidHideGos;
    private int m_LevelIndex = -1;
    private int m_SideIndex;
    private int m_LevelMax;
    /// <summary>
    /// Starts at -1, which differs from any non-negative LevelNow, so the first Open builds the
    /// carousel.
    /// </summary>
    private int m_UnlockLevelMax = -1;
    private DG.Tweening.Sequence m_Tweener;
    public Window_Start()
    {
    }
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_AndroidHideGos[0].SetActive(!AppConst.HideStore);
        m_AndroidHideGos[1].SetActive(!AppConst.HideLike);
        m_LevelMax = System.Enum.GetValues(typeof(LevelName)).Length;
        m_Title.sprite = AssetBundleManager.Instance.LoadAsset<UnityEngine.Sprite>(AssetBundleNames.textures, "title" + LanguageManager.Instance.m_LanguageNow);
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
    }
    public override void Open()
    {
        base.Open();
        if (m_UnlockLevelMax != GameDataManager.LevelNow)
        {
            if (GameDataManager.LevelNow >= m_LevelMax)
            {
                RefreshLevel(m_LevelMax - 1);
            }
            else
            {
                RefreshLevel(GameDataManager.LevelNow);
            }
            m_UnlockLevelMax = GameDataManager.LevelNow;
        }
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
    }
    private void RefreshLevel(int levelIndex)
    {
        if (m_Tweener != null && m_Tweener.IsPlaying())
        {
            // A running slide is finished at once so both labels sit in their final places before
            // the next move is set up.
            m_Tweener.Complete();
        }
        // The old label leaves toward offset while the new one enters from -offset. Example:
        // moving from index 2 to 3 gives offset -242, so the new label starts at +242 and the old
        // one slides to -242.
        int offset = (m_LevelIndex - levelIndex) * 242;
        int nextSide = (m_SideIndex + 1) % m_LevelNames.Length;
        m_LevelNames[nextSide].rectTransform.anchoredPosition = new UnityEngine.Vector2(-offset, 0f);
        if (levelIndex >= m_LevelMax)
        {
            m_LevelNames[nextSide].text = LanguageManager.Instance.GetString(LanguageID.MoreGame).Replace("\\n", "\n");
            m_Next.enabled = m_Sign[0].enabled = m_Sign[1].enabled = m_Sign[2].enabled = false;
        }
        else
        {
            // Level names come from language keys formed by adding 300 to the index; the number
            // shown is one-based.
            m_LevelNames[nextSide].text = (levelIndex + 1) + "." + LanguageManager.Instance.GetString((levelIndex + 300).ToString());
        }
        m_Tweener = DOTween.Sequence()
            .Append(m_LevelNames[m_SideIndex].rectTransform.DOAnchorPosX(offset, 0.25f))
            .Insert(0f, m_LevelNames[nextSide].rectTransform.DOAnchorPosX(0f, 0.25f));
        m_SideIndex = nextSide;
        m_LevelIndex = levelIndex;
        if (m_LevelIndex <= 0)
        {
            m_Pre.enabled = false;
        }
        else
        {
            m_Pre.enabled = true;
        }
        // Next and the third sign show only for levels already passed, so the carousel cannot go
        // beyond the unlocked progress.
        if (m_LevelIndex < m_LevelMax && m_LevelIndex < GameDataManager.LevelNow)
        {
            m_Next.enabled = true;
            m_Sign[2].enabled = true;
            return;
        }
        m_Sign[0].enabled = m_Sign[1].enabled = m_Sign[2].enabled = m_Next.enabled = false;
    }
    public void Btn_StartGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        if (m_LevelIndex >= m_LevelMax)
        {
            UnityEngine.Application.OpenURL(AppConst.MoreGameUrl);
            return;
        }
        GameManager.Instance.StartMission(m_LevelIndex);
    }
    public void Btn_Next(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        RefreshLevel(m_LevelIndex + value);
    }
    public void Btn_Like()
    {
        AdManager.Instance.DelayPause(3);
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        UnityEngine.Application.OpenURL(AppConst.LikeUrl);
    }
    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        AdManager.Instance.DelayPause(3);
        UIRoot.Instance.CaptureShare(() =>
        {
            MyUtility.Share();
        });
    }
    public void Btn_UnLockAll()
    {
        m_UnlockLevelMax = GameDataManager.LevelNow = m_LevelMax;
    }
    public void Btn_Clear()
    {
        FileManager.DeleteFile("Setting");
    }
    public void Btn_OpenConsolo()
    {
        LogToScreen logToScreen = GameManager.Instance.gameObject.GetComponent<LogToScreen>();
        if (logToScreen == null)
        {
            logToScreen = GameManager.Instance.gameObject.AddComponent<LogToScreen>();
        }
        logToScreen.m_DrawWindow = true;
    }
}
