/*
 * Shows the end-of-level screen for a win or a loss, freezing game time and showing the banner
 * while open and undoing both on Close. RefreshLanguage rebuilds the localized labels and two
 * animated titles, success at index 0 and failure at index 1, by spawning one text object per
 * character and adding a drop-in tween per letter to a paused, reusable sequence. Success and
 * Failed pick the layout, background colour and character image, rewind the other title's sequence
 * and restart their own. m_ResultTween only exists after RefreshLanguage has run, so Success and
 * Failed depend on Open having called it.
 */
using DG.Tweening;

public class Window_Result : WindowBase
{
    public UnityEngine.UI.Image m_Bg;
    public UnityEngine.UI.Image[] m_Chs;
    /// <summary>
    /// Index 0 is the success background and index 1 the failure background; the second entry uses
    /// the three-argument constructor, so its alpha is 1.
    /// </summary>
    public UnityEngine.Color[] m_BgColors = new UnityEngine.Color[]
    {
        new UnityEngine.Color(0.96f, 0.58f, 0.44f, 1f),
        new UnityEngine.Color(0.55f, 0.78f, 0.96f)
    };
    public UnityEngine.UI.Text m_NextText;
    public UnityEngine.UI.Text m_RestartText;
    public UnityEngine.UI.Text m_TipText;
    public UnityEngine.UI.Text m_OtherText;
    public UnityEngine.UI.Text m_SampleText;
    public UnityEngine.GameObject[] m_ResultGos;
    public UnityEngine.GameObject m_NextGo;
    public UnityEngine.GameObject m_TextPrefab;
    public UnityEngine.GameObject[] m_SpecialGo;
    private UnityEngine.RectTransform[] m_SuccessResultTrans;
    private UnityEngine.RectTransform[] m_FailedResultTrans;
    public UnityEngine.RectTransform[] m_ResultContents;
    private DG.Tweening.Sequence[] m_ResultTween;
    private int m_LanguageNow = -1;
    private int m_LevelMax;
    public Window_Result()
    {
    }
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_LevelMax = System.Enum.GetValues(typeof(LevelName)).Length;
        gameObject.SetActive(false);
    }
    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
        AdManager.Instance.ShowBanner();
        UnityEngine.Time.timeScale = 0f;
        if (m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
        for (int i = 0; i < m_SpecialGo.Length; i++)
        {
            m_SpecialGo[i].SetActive(false);
        }
        UIRoot.Instance.HideBlack(true, null);
    }
    public override void Close()
    {
        base.Close();
        AdManager.Instance.HideBanner();
        UnityEngine.Time.timeScale = 1f;
    }
    public void RefreshLanguage()
    {
        Extension.SetText(m_NextText, LanguageID.BtnNextLevel);
        Extension.SetText(m_RestartText, LanguageID.BtnReStart);
        Extension.SetText(m_OtherText, LanguageID.BtnOtherLevel);
        Extension.SetText(m_TipText, LanguageID.BtnGetAnswer);
        // On a language change the old sequences are killed and their letter objects destroyed
        // before new ones are built; on the first call only the array is created.
        if (m_ResultTween != null && m_ResultTween[0] != null)
        {
            m_ResultTween[0].Kill(false);
            m_ResultTween[1].Kill(false);
            for (int i = 0; i < m_SuccessResultTrans.Length; i++)
            {
                Destroy(m_SuccessResultTrans[i].gameObject);
            }
            for (int i = 0; i < m_FailedResultTrans.Length; i++)
            {
                Destroy(m_FailedResultTrans[i].gameObject);
            }
        }
        else
        {
            m_ResultTween = new DG.Tweening.Sequence[2];
        }
        // Paused with auto-kill off so Success and Failed can rewind and restart them repeatedly;
        // SetUpdate(true) runs them while timeScale is 0.
        m_ResultTween[0] = DOTween.Sequence().SetAutoKill(false).Pause().SetUpdate(true);
        m_ResultTween[1] = DOTween.Sequence().SetAutoKill(false).Pause().SetUpdate(true);

        m_SuccessResultTrans = BuildResultTitle(LanguageManager.Instance.GetString(LanguageID.ResultSuccess), m_ResultContents[0], m_ResultTween[0]);
        m_FailedResultTrans = BuildResultTitle(LanguageManager.Instance.GetString(LanguageID.ResultFailed), m_ResultContents[1], m_ResultTween[1]);

        // m_SampleText only measured the title widths, so it is blanked once both titles are
        // built.
        m_SampleText.text = string.Empty;
        m_LanguageNow = GameDataManager.Language;
    }
    private UnityEngine.RectTransform[] BuildResultTitle(string title, UnityEngine.RectTransform content, DG.Tweening.Sequence sequence)
    {
        m_SampleText.text = title;
        UnityEngine.RectTransform[] letters = new UnityEngine.RectTransform[title.Length];
        // The container is sized to the whole title's preferred width as measured on m_SampleText,
        // with a fixed height of 100.
        content.sizeDelta = new UnityEngine.Vector2(m_SampleText.preferredWidth, 100f);
        float posX = 0f;
        // Each letter's fall takes the total title time divided by the letter count, and falls
        // start half that apart. Example: a total of 1 with 4 letters gives 0.25 per fall,
        // starting at 0, 0.125, 0.25 and 0.375, so the last one lands at 0.625.
        float duration = AppConst.ResultTitleTime / title.Length;
        float interval = duration / 2f;
        for (int i = 0; i < title.Length; i++)
        {
            UnityEngine.RectTransform letter = Instantiate(m_TextPrefab).GetComponent<UnityEngine.RectTransform>();
            letter.SetParent(content, false);
            UnityEngine.UI.Text letterText = letter.GetComponent<UnityEngine.UI.Text>();
            letterText.text = title[i].ToString();
            // Letters start 300 units above their resting row and are laid out left to right, each
            // advanced by its own preferred width.
            letter.anchoredPosition = new UnityEngine.Vector2(posX, 300f);
            posX += letterText.preferredWidth;
            letters[i] = letter;
        }
        for (int i = 0; i < letters.Length; i++)
        {
            sequence.Insert(i * interval, letters[i].DOAnchorPosY(0f, duration).SetEase(Ease.OutBack));
        }
        return letters;
    }
    public void Failed()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_failed, 1f);
        m_ResultGos[0].SetActive(false);
        m_ResultGos[1].SetActive(true);
        m_Chs[0].enabled = true;
        m_Chs[1].enabled = false;
        m_Bg.color = m_BgColors[1];
        m_ResultTween[0].Rewind();
        m_ResultTween[1].Restart();
        // Saves a setting keyed on the level name plus "ShowInter" the first time this level is
        // failed; later failures find it set and leave it unchanged.
        string key = LevelManager.Instance.m_LevelNow.m_LevelName.ToString() + "ShowInter";
        if (string.IsNullOrEmpty(GameDataManager.GetSetttingData(key, string.Empty)))
        {
            GameDataManager.SaveSetting(key, "1");
        }
    }
    public void Success()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_success, 1f);
        // Sets LevelNow to the index after the finished level.
        GameDataManager.LevelNow = (int)LevelManager.Instance.m_LevelNow.m_LevelName + 1;
        m_ResultGos[0].SetActive(true);
        m_ResultGos[1].SetActive(false);
        m_Chs[0].enabled = false;
        m_Chs[1].enabled = true;
        m_Bg.color = m_BgColors[0];
        m_ResultTween[1].Rewind();
        m_ResultTween[0].Restart();
        // Example: with 10 levels, finishing index 9 gives 10 >= 10, so Next is hidden.
        if ((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1 >= m_LevelMax)
        {
            m_NextGo.SetActive(false);
        }
        else
        {
            m_NextGo.SetActive(true);
        }
        GameDataManager.PassLevelCount++;
        AdManager.Instance.ShowInter();
    }
    public void CheatSuccess()
    {
        Success();
        if (AppConst.HideSpecialResult)
        {
            return;
        }
        // Both character images are hidden so only the special panel shows; when HideSpecialResult
        // is set, the plain success screen stays.
        m_Chs[0].enabled = m_Chs[1].enabled = false;
        m_SpecialGo[0].SetActive(true);
        AdManager.Instance.HideBanner();
    }
    public void LateSuccess()
    {
        Success();
        if (AppConst.HideSpecialResult)
        {
            return;
        }
        m_SpecialGo[1].SetActive(true);
        AdManager.Instance.HideBanner();
    }
    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        // Opens the level after the current one; Success only shows this button when that index is
        // below m_LevelMax.
        LevelManager.Instance.OpenLevel((LevelName)((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1));
        Close();
    }
    public void Btn_GetTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        AdManager.Instance.HideBanner();
        WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
    }
    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        GameManager.Instance.StartMission((int)LevelManager.Instance.m_LevelNow.m_LevelName);
        Close();
    }
    public void Btn_Back()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        GameManager.Instance.BackToStart();
        Close();
    }
    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        MyUtility.Share();
    }
    public void Btn_GoCheat()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        UnityEngine.Application.OpenURL(AppConst.CheatUrl);
    }
    public void Btn_GoLate()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        UnityEngine.Application.OpenURL(AppConst.LateUrl);
    }
}
