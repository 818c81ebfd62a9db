/*
 * Settings menu shown over a paused game: Open freezes game time, shows the sound and vibration
 * icons from the saved flags, refreshes labels when the language changed and replays a pop-in
 * tween, and Close sets time scale back to 1. The toggle buttons flip the saved flag, swap the
 * icon and apply the change at once. Sprite index 0 means on and 1 means off in both icon arrays.
 */
using DG.Tweening;

public class Window_Setting : WindowBase
{
    public UnityEngine.UI.Image m_Sound;
    public UnityEngine.UI.Image m_Shake;
    public UnityEngine.Sprite[] m_SoundSprites;
    public UnityEngine.Sprite[] m_ShakeSprites;
    public UnityEngine.UI.Text m_TipText;
    public UnityEngine.UI.Text m_RestartText;
    public UnityEngine.UI.Text m_OtherText;
    public UnityEngine.RectTransform m_ScaleTrans;
    public UnityEngine.GameObject[] m_AndroidHideGos;
    private DG.Tweening.Tweener m_Tweener;
    private int m_LanguageNow = -1;
    public Window_Setting()
    {
    }
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Index 0 of m_AndroidHideGos is the only entry used here; it is shown only when
        // AppConst.HideStore is false.
        m_AndroidHideGos[0].SetActive(!AppConst.HideStore);
        // From() makes the tween grow from zero to the scale set in the scene; it is built paused
        // and kept alive so Open can restart it, and SetUpdate(true) lets it play with timeScale
        // at 0.
        m_Tweener = m_ScaleTrans.DOScale(UnityEngine.Vector3.zero, 0.15f)
            .From()
            .SetUpdate(true)
            .SetEase(Ease.OutBack)
            .SetAutoKill(false)
            .Pause();
    }
    public override void Open()
    {
        base.Open();
        UnityEngine.Time.timeScale = 0f;
        if (GameDataManager.IsSoundOn)
        {
            m_Sound.sprite = m_SoundSprites[0];
        }
        else
        {
            m_Sound.sprite = m_SoundSprites[1];
        }
        if (GameDataManager.IsShakeOn)
        {
            m_Shake.sprite = m_ShakeSprites[0];
        }
        else
        {
            m_Shake.sprite = m_ShakeSprites[1];
        }
        if (m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
        m_Tweener.Restart();
    }
    public void RefreshLanguage()
    {
        Extension.SetText(m_TipText, LanguageID.BtnGetAnswer);
        Extension.SetText(m_RestartText, LanguageID.BtnReStart);
        Extension.SetText(m_OtherText, LanguageID.BtnOtherLevel);
        m_LanguageNow = GameDataManager.Language;
    }
    public override void Close()
    {
        base.Close();
        UnityEngine.Time.timeScale = 1f;
    }
    public void Btn_GetTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
    }
    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        LevelManager.Instance.OpenLevel(LevelManager.Instance.m_LevelNow.m_LevelName);
        Close();
    }
    public void Btn_Back()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        GameManager.Instance.BackToStart();
        Close();
    }
    public void Btn_Sound()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        if (GameDataManager.IsSoundOn)
        {
            GameDataManager.IsSoundOn = false;
            m_Sound.sprite = m_SoundSprites[1];
            // Muting sets both music and effect volumes to 0; turning sound back on sets both to 1
            // rather than restoring earlier levels.
            SoundManager.Instance.SetVolumeBGM(0f);
            SoundManager.Instance.SetVolumeEffect(0f);
        }
        else
        {
            GameDataManager.IsSoundOn = true;
            m_Sound.sprite = m_SoundSprites[0];
            SoundManager.Instance.SetVolumeBGM(1f);
            SoundManager.Instance.SetVolumeEffect(1f);
        }
    }
    public void Btn_Shake()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        if (GameDataManager.IsShakeOn)
        {
            GameDataManager.IsShakeOn = false;
            m_Shake.sprite = m_ShakeSprites[1];
        }
        else
        {
            GameDataManager.IsShakeOn = true;
            m_Shake.sprite = m_ShakeSprites[0];
            // MyUtility.Shake(0) is called only when turning vibration on, not when turning it
            // off.
            MyUtility.Shake(0);
        }
    }
    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        // The window hides itself while the screen is captured and reappears in the capture
        // callback before sharing.
        gameObject.SetActive(false);
        UIRoot.Instance.CaptureShare(() =>
        {
            gameObject.SetActive(true);
            MyUtility.Share();
        });
    }
}
