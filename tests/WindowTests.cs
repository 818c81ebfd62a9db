/*
 * Exercises the windows through WindowManager and the level UI: each window's layer, free and
 * video-locked hints, settings toggles and their persistence, restart, share and back, pause, the
 * win and loss results, and the confirm dialog's callbacks. Settings, pause, hints, the result and
 * the appraise dialog stop Time.timeScale, and the tests check which close gives it back. Video
 * rewards are simulated by marking a placement ready on Host and running frames.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Jobs: hints, settings, pause, result, dialogs.
public class WindowTests
{
    /// <summary>
    /// These look the window up on every read, so they follow a reopened instance.
    /// </summary>
    static Window_Tip Tip => Harness.Win<Window_Tip>(WindowName.Window_Tip);
    static Window_CW CW => Harness.Win<Window_CW>(WindowName.Window_CW);

    /// <summary>
    /// Opens settings through the level bar's button and returns that window.
    /// </summary>
    static Window_Setting OpenSetting()
    {
        Harness.Win<Window_Common>(WindowName.Window_Common).Btn_Setting();
        return Harness.Win<Window_Setting>(WindowName.Window_Setting);
    }

    [Fact]
    public void EveryWindowOpensOnItsLayerAndCloses()
    {
        Harness.StartGame();
        Harness.StartLevel(LevelName.Level1);
        // Each WindowName is opened generically and must sit under the UIRoot panel indexed by its
        // m_Depth, then close; the name is the failure message.
        foreach (WindowName name in System.Enum.GetValues(typeof(WindowName)))
        {
            var window = WindowManager.Instance.OpenWindow<WindowBase>(name);
            Assert.True(Harness.IsOpen(name), name.ToString());
            Assert.Same(UIRoot.Instance.m_WindowPanels[(int)window.m_Depth], window.transform.parent);
            WindowManager.Instance.CloseWindow(name);
            Assert.False(Harness.IsOpen(name), name.ToString());
        }
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void FreeHintsShowTheirTextsAndPage()
    {
        Harness.StartGame();
        Harness.StartLevel(LevelName.Level1);
        // Level1's hints need no video, so the hint window opens straight on the first hint.
        OpenSetting().Btn_GetTip();
        Assert.True(Harness.IsOpen(WindowName.Window_Tip));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(LanguageManager.Instance.GetString("L0H0"), Tip.m_HintText.text);
        // On the first hint the button at index 1 is disabled; one step forward disables index 0
        // and enables index 1, and stepping back returns to L0H0.
        Assert.False(Tip.m_NextPrevs[1].enabled);
        Tip.Btn_NextPrev(1);
        Assert.Equal(LanguageManager.Instance.GetString("L0H1"), Tip.m_HintText.text);
        Assert.False(Tip.m_NextPrevs[0].enabled);
        Assert.True(Tip.m_NextPrevs[1].enabled);
        Tip.Btn_NextPrev(-1);
        Assert.Equal(LanguageManager.Instance.GetString("L0H0"), Tip.m_HintText.text);
        Tip.Btn_CloseWindow();
        Assert.Equal(1f, Time.timeScale);
        // Closing the hints gives time back and sets the Guide flag.
        Assert.True(GameDataManager.Guide);
    }

    [Fact]
    public void ALockedHintAsksForAVideoWhoseRewardUnlocksIt()
    {
        Harness.StartGame();
        var level = Harness.StartLevel(LevelName.Level10);
        // Level10's first hint key is built from the enum's integer value.
        string key = "L" + (int)LevelName.Level10 + "H0";
        // Its hints are locked, so the tip button opens the yes/no dialog instead of the hint
        // window.
        OpenSetting().Btn_GetTip();
        Assert.False(Harness.IsOpen(WindowName.Window_Tip));
        Assert.True(Harness.IsOpen(WindowName.Window_CW));
        Assert.True(CW.m_CWYNGo.activeSelf);

        CW.Btn_CWYes();                                   // no video ready: the dialog says so
        Assert.True(GameDataManager.IsTipAD);
        Assert.True(Harness.IsOpen(WindowName.Window_CW));
        Assert.Equal(LanguageManager.Instance.GetString(LanguageID.AdNotReady), CW.m_CWContent.text);
        CW.Btn_CWYes();

        // With a reward placement ready, the hint stays locked until the reward arrives a frame
        // later; then it unlocks, the hint window shows it and the level's ad count becomes 1.
        Host.SetAdReady(AppConst.UnityRewardPlaceId);
        Tip.Open();                                       // IsTipAD: straight to the video
        Assert.False(GameDataManager.GetHint(key));
        Harness.Run(0.1f);
        Assert.True(GameDataManager.GetHint(key));
        Assert.True(Harness.IsOpen(WindowName.Window_Tip));
        Assert.Equal(LanguageManager.Instance.GetString(key), Tip.m_HintText.text);
        Assert.Equal(1, GameDataManager.GetAdCount("L2Count"));
        // The watch-ad sign stays on while locked hints remain; a one-step level has none left.
        Assert.True(Tip.m_WatchADSign.enabled || level.m_StepMax == 1);
    }

    [Fact]
    public void TheThirdRewardUnlocksEveryHintOfTheLevel()
    {
        Harness.StartGame();
        var level = Harness.StartLevel(LevelName.Level10);
        // With two rewards already counted and IsTipAD set, the tip goes straight to the video,
        // and this third reward unlocks every hint from 0 to m_StepMax - 1 and the floating text
        // reports it.
        GameDataManager.SetAdCount("L2Count", "2");
        GameDataManager.IsTipAD = true;
        Host.SetAdReady(AppConst.UnityRewardPlaceId);
        OpenSetting().Btn_GetTip();
        Harness.Run(0.1f);
        for (int i = 0; i < level.m_StepMax; i++) Assert.True(GameDataManager.GetHint("L2H" + i));
        Assert.Equal("已获得全部提示", UIRoot.Instance.m_FloatingText.text);
        Assert.True(Harness.IsOpen(WindowName.Window_Tip));
    }

    [Fact]
    public void SettingsToggleSoundAndShakeAndSaveThem()
    {
        Harness.StartGame();
        Harness.StartLevel(LevelName.Level1);
        var setting = OpenSetting();
        Assert.Equal(0f, Time.timeScale);
        // Sound off zeroes the BGM volume and swaps the button to sprite 1.
        setting.Btn_Sound();
        Assert.False(GameDataManager.IsSoundOn);
        Assert.Equal(0f, SoundManager.Instance.m_ASBGM.volume);
        Assert.Same(setting.m_SoundSprites[1], setting.m_Sound.sprite);
        // With shake off, MyUtility.Shake adds no log line; turning it back on logs a native
        // Shake(0) call.
        setting.Btn_Shake();
        Assert.False(GameDataManager.IsShakeOn);
        int logged = Host.Log.Count;
        MyUtility.Shake();
        Assert.Equal(logged, Host.Log.Count);
        setting.Btn_Shake();
        Assert.Contains(Host.Log, l => l.Contains("com.talletra.MyUtility.Shake(0)"));
        setting.Btn_CloseWindow();
        Assert.Equal(1f, Time.timeScale);
        // After the restart sound stays off, so the effect volume is 0 as well, and shake is on as
        // last set.
        Harness.Restart();
        Assert.False(GameDataManager.IsSoundOn);
        Assert.Equal(0f, SoundManager.Instance.m_ASEffect.volume);
        Assert.True(GameDataManager.IsShakeOn);
    }

    [Fact]
    public void SettingsRestartBackAndShare()
    {
        Harness.StartGame();
        var level = Harness.StartLevel(LevelName.Level5);
        var setting = OpenSetting();
        // Restart closes settings and puts in a new instance of the same level; the old one is
        // destroyed by the next frame and then equals null.
        setting.Btn_Restart();
        Assert.False(Harness.IsOpen(WindowName.Window_Setting));
        Assert.NotSame(level, LevelManager.Instance.m_LevelNow);
        Assert.Equal(LevelName.Level5, LevelManager.Instance.m_LevelNow.m_LevelName);
        Harness.Run(0.1f);
        Assert.True(level == null);

        setting = OpenSetting();
        // Share hides the settings window while the screenshot is taken and shows it again once
        // the file is written and Share is logged.
        setting.Btn_Share();
        Assert.False(setting.gameObject.activeSelf);
        Harness.Run(0.1f);
        Assert.True(setting.gameObject.activeSelf);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ScreenShot.jpg")));
        Assert.Contains(Host.Log, l => l.Contains("Share") && l.Contains("ScreenShot.jpg"));

        // Back leaves the level entirely: start screen, no bag or level bar, no current level, and
        // time running.
        setting.Btn_Back();
        Assert.True(Harness.IsOpen(WindowName.Window_Start));
        Assert.False(Harness.IsOpen(WindowName.Window_Bag) || Harness.IsOpen(WindowName.Window_Common));
        Assert.Null(LevelManager.Instance.m_LevelNow);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseFromTheLevelBarStopsTimeUntilClosed()
    {
        Harness.StartGame();
        Harness.StartLevel(LevelName.Level1);
        Harness.Win<Window_Common>(WindowName.Window_Common).Btn_Pause();
        var pause = Harness.Win<Window_Pause>(WindowName.Window_Pause);
        Assert.True(Harness.IsOpen(WindowName.Window_Pause));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(LanguageManager.Instance.GetString(LanguageID.BtnContinue), pause.m_ContinueText.text);
        // Settings opened over the pause window keep time stopped on their own, so time returns
        // only after the second of the two closes.
        OpenSetting();
        pause.Btn_CloseWindow();
        Assert.Equal(0f, Time.timeScale);                 // the settings still hold the game
        Harness.Win<Window_Setting>(WindowName.Window_Setting).Btn_CloseWindow();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AWinOpensTheResultWhoseTitleDropsInWhileTimeIsStopped()
    {
        Harness.StartGame();
        var level = Harness.StartLevel(LevelName.Level1);
        // Runs 1.2 s, past the 1 passed to Success, before reading the result.
        level.Success(1);
        Harness.Run(1.2f);
        var result = Harness.Result();
        Assert.True(Harness.Won);
        Assert.Equal(0f, Time.timeScale);
        // A first win moves LevelNow from 0 to 1 and counts one pass.
        Assert.Equal(1, GameDataManager.LevelNow);
        Assert.Equal(1, GameDataManager.PassLevelCount);
        Assert.True(result.m_NextGo.activeSelf);
        Assert.True(result.m_Chs[1].enabled && !result.m_Chs[0].enabled);
        var letters = result.m_ResultContents[0];
        string title = LanguageManager.Instance.GetString(LanguageID.ResultSuccess);
        // The title has one child per character of the localised ResultSuccess string; after
        // ResultTitleTime plus a second each letter has dropped to y 0, to one decimal place,
        // though timeScale is 0.
        Assert.Equal(title.Length, letters.childCount);
        Harness.Run(AppConst.ResultTitleTime + 1);
        for (int i = 0; i < letters.childCount; i++)
            Assert.Equal(0f, ((RectTransform)letters.GetChild(i)).anchoredPosition.y, 1);
        // Once the title settles, the loading background no longer blocks input.
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);

        // Next closes the result, loads Level2 and starts time again.
        result.Btn_Next();
        Assert.False(Harness.IsOpen(WindowName.Window_Result));
        Assert.Equal(LevelName.Level2, LevelManager.Instance.m_LevelNow.m_LevelName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ALossOpensTheResultWithRestartBackHintAndShare()
    {
        Harness.StartGame();
        var level = Harness.StartLevel(LevelName.Level5);
        level.Failed(0.5f);
        Harness.Run(0.7f);
        var result = Harness.Result();
        Assert.True(Harness.Lost);
        // A loss leaves LevelNow at 0 and stores "1" under Level5ShowInter in the settings data.
        Assert.Equal(0, GameDataManager.LevelNow);
        Assert.Equal("1", GameDataManager.GetSetttingData("Level5ShowInter"));

        result.Btn_Share();
        Assert.Contains(Host.Log, l => l.Contains("com.talletra.MyUtility.Share"));
        // The hint button may open either the hint window or the video dialog, so either is
        // accepted and both are closed.
        result.Btn_GetTip();
        Assert.True(Harness.IsOpen(WindowName.Window_Tip) || Harness.IsOpen(WindowName.Window_CW));
        Harness.Win<WindowBase>(WindowName.Window_CW)?.Close();
        Tip.Close();

        // Restart reloads Level5 and resumes time; a second loss then leads back to the start
        // screen through Back.
        result.Btn_Restart();
        Assert.False(Harness.IsOpen(WindowName.Window_Result));
        Assert.Equal(LevelName.Level5, LevelManager.Instance.m_LevelNow.m_LevelName);
        Assert.Equal(1f, Time.timeScale);

        level = LevelManager.Instance.m_LevelNow;
        level.Failed(0.1f);
        Harness.Run(0.3f);
        Harness.Result().Btn_Back();
        Assert.True(Harness.IsOpen(WindowName.Window_Start));
    }

    [Fact]
    public void TheLastLevelsWinHasNoNextButton()
    {
        Harness.StartGame();
        // The last level's win keeps LevelNow at 26 and hides the Next button.
        Harness.StartLevel(LevelName.Level26).Success(0);
        Harness.Run(0.2f);
        Assert.True(Harness.Won);
        Assert.False(Harness.Result().m_NextGo.activeSelf);
        Assert.Equal(26, GameDataManager.LevelNow);
    }

    [Fact]
    public void DialogsCallTheirCallbacks()
    {
        Harness.StartGame();
        int closed = 0;
        var cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        // ShowNetTip shows only the OK group; Yes runs the callback once and closes the dialog.
        cw.ShowNetTip(() => closed++);
        Assert.True(cw.m_CWOkGo.activeSelf && !cw.m_CWYNGo.activeSelf);
        Assert.Equal(LanguageManager.Instance.GetString(LanguageID.TipNet), cw.m_CWContent.text);
        cw.Btn_CWYes();
        Assert.Equal(1, closed);
        Assert.False(Harness.IsOpen(WindowName.Window_CW));

        cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        // ShowConnectionFailed sets the network-error title and takes no callback.
        cw.ShowConnectionFailed();
        Assert.Equal(LanguageManager.Instance.GetString(LanguageID.NetErrorTitle), cw.m_CWTitleText.text);
        cw.Btn_CWCancel();
        Assert.Equal(1, closed);                          // a new dialog forgets the old callback

        cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        // Cancelling the watch-ad dialog clears IsTipAD and skips its callback.
        cw.ShowWatchAd("L0H0", () => closed += 10);
        Assert.True(cw.m_CWYNGo.activeSelf && !cw.m_CWOkGo.activeSelf);
        cw.Btn_CWCancel();
        Assert.False(GameDataManager.IsTipAD);
        Assert.Equal(1, closed);

        cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        // Yes on the appraise dialog sets IsAppraise, stops time and logs the like link; its
        // callback runs only after about a second, raising closed from 1 to 101.
        cw.ShowAppraise("L0H0", () => closed += 100);
        cw.Btn_CWYes();
        Assert.True(GameDataManager.IsAppraise);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains(Host.Log, l => l.Contains(AppConst.LikeUrl));
        Harness.Run(1.1f);
        Assert.Equal(101, closed);
    }
}
