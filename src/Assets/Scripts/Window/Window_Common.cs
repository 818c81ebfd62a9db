/// <summary>
/// 关卡内的顶栏：设置与暂停
/// </summary>
public class Window_Common : WindowBase
{
    public void Btn_Setting()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
    }

    public void Btn_Pause()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);
        WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
    }
}
