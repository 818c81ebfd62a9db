/// <summary>
/// Pause overlay: Open shows the banner ad, freezes game time and refreshes the continue label only
/// if the language changed since the last refresh. Close hides the banner and restores time scale 1
/// unless the setting or tip window is still active.
/// </summary>
public class Window_Pause : WindowBase
{
    public UnityEngine.UI.Text m_ContinueText;
    private int m_LanguageNow = -1;
    public Window_Pause()
    {
    }
    public override void Open()
    {
        base.Open();
        AdManager.Instance.ShowBanner();
        UnityEngine.Time.timeScale = 0f;
        if (m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
    }
    public void RefreshLanguage()
    {
        Extension.SetText(m_ContinueText, LanguageID.BtnContinue);
        m_LanguageNow = GameDataManager.Language;
    }
    public override void Close()
    {
        base.Close();
        AdManager.Instance.HideBanner();
        Window_Setting setting = WindowManager.Instance.GetWindow<Window_Setting>(WindowName.Window_Setting);
        if (setting != null && setting.gameObject.activeInHierarchy)
        {
            return;
        }
        Window_Tip tip = WindowManager.Instance.GetWindow<Window_Tip>(WindowName.Window_Tip);
        if (tip != null && tip.gameObject.activeInHierarchy)
        {
            return;
        }
        // Reached only when neither of those windows is still showing.
        UnityEngine.Time.timeScale = 1f;
    }
}
