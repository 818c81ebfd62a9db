/*
 * Shows a modal message box in one of two layouts, a single OK button or a Yes/No pair, and runs
 * caller-supplied actions when it is dismissed. Each Show method sets the title and body, then
 * calls OpenCWOk or OpenCWYesNo, which clear all three callbacks, and only after that stores its
 * own callback, so that order must be kept. Open replays a scale-in tween built once in Init. Both
 * buttons close the window first, then run the Yes or Cancel action.
 */
using DG.Tweening;

public class Window_CW : WindowBase
{
    public UnityEngine.UI.Text m_CWTitleText;
    public UnityEngine.UI.Text m_CWContent;
    public UnityEngine.UI.Text m_CWOKText;
    public UnityEngine.UI.Text m_CWYesText;
    public UnityEngine.UI.Text m_CWNoText;
    public UnityEngine.RectTransform m_ScaleTrans;
    public UnityEngine.GameObject m_CWYNGo;
    public UnityEngine.GameObject m_CWOkGo;
    internal System.Action m_YesCallback;
    internal System.Action m_CancelCallback;
    internal System.Action m_CloseCallback;
    private DG.Tweening.Tweener m_Tweener;
    public Window_CW()
    {
    }
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Built once, paused, with auto-kill off so Open can restart it on every show;
        // SetUpdate(true) lets it play while Time.timeScale is 0.
        m_Tweener = m_ScaleTrans.DOScale(UnityEngine.Vector3.one, 0.15f)
            .SetUpdate(true)
            .SetEase(Ease.OutBack)
            .SetAutoKill(false)
            .Pause();
    }
    public override void Open()
    {
        base.Open();
        m_Tweener.Restart();
        SoundManager.Instance.PlayEffect(SoundName.ui_alert, 1f);
    }
    public void Btn_CWYes()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        Close();
        if (m_YesCallback != null)
        {
            m_YesCallback();
        }
        // m_CloseCallback runs for both buttons, after the button-specific action.
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }
    }
    public void Btn_CWCancel()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        Close();
        if (m_CancelCallback != null)
        {
            m_CancelCallback();
        }
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }
    }
    private void OpenCWOk()
    {
        Extension.SetText(m_CWOKText, LanguageID.BtnYes);
        m_CWOkGo.SetActive(true);
        m_CWYNGo.SetActive(false);
        // Wipes callbacks left from the previous show, so callers must assign theirs after this
        // call.
        m_YesCallback = m_CancelCallback = m_CloseCallback = null;
    }
    private void OpenCWYesNo()
    {
        Extension.SetText(m_CWYesText, LanguageID.BtnYes);
        Extension.SetText(m_CWNoText, LanguageID.BtnNo);
        m_CWOkGo.SetActive(false);
        m_CWYNGo.SetActive(true);
        m_YesCallback = m_CancelCallback = m_CloseCallback = null;
    }
    public void ShowNetTip(System.Action callback)
    {
        m_CWTitleText.text = string.Empty;
        Extension.SetText(m_CWContent, LanguageID.TipNet);
        OpenCWOk();
        m_CloseCallback = callback;
    }
    public void ShowADNotReady()
    {
        m_CWTitleText.text = string.Empty;
        Extension.SetText(m_CWContent, LanguageID.AdNotReady);
        OpenCWOk();
    }
    public void ShowWatchAd(string keyName, System.Action yesCallback)
    {
        m_CWTitleText.text = string.Empty;
        Extension.SetText(m_CWTitleText, LanguageID.WatchAdTitle);
        Extension.SetText(m_CWContent, LanguageID.WatchAdContent);
        OpenCWYesNo();
        // Confirming sets the tip-ad flag and passes yesCallback to the reward ad instead of
        // calling it directly.
        m_YesCallback = () =>
        {
            GameDataManager.IsTipAD = true;
            AdManager.Instance.ShowRewardAd(yesCallback);
        };
    }
    public void ShowAppraise(string keyName, System.Action yesCallback)
    {
        Extension.SetText(m_CWTitleText, LanguageID.AppraiseTitle);
        Extension.SetText(m_CWContent, LanguageID.AppraiseContent);
        OpenCWYesNo();
        m_YesCallback = () =>
        {
            // Freezes game time before opening the URL; yesCallback goes through a real-time delay
            // of 1, so it still fires while timeScale is 0.
            UnityEngine.Time.timeScale = 0f;
            GameDataManager.IsAppraise = true;
            UnityEngine.Application.OpenURL(AppConst.LikeUrl);
            CoroutineManager.Instance.DelayRealTime(1, yesCallback, null);
        };
    }
    public void ShowConnectionFailed()
    {
        Extension.SetText(m_CWTitleText, LanguageID.NetErrorTitle);
        Extension.SetText(m_CWContent, LanguageID.NetErrorContent);
        OpenCWOk();
    }
}
