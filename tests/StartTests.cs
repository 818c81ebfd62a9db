/*
 * Checks the way from boot to a level: the start screen, browsing unlocked levels and starting
 * one, the more-games page past the last level, kept progress, hints and ad counts, recovery from
 * a damaged or cleared save, and the language chosen from the system language. Saved data sits in
 * a Setting file under Application.persistentDataPath, and Harness.Restart loads it again.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Jobs: start to the start screen, choose a level, saves, language.
public class StartTests
{
    /// <summary>
    /// Level names are strings keyed by the zero-based level plus 300, so level 2 reads key "302";
    /// the screen shows it after the one-based number, as in "3.".
    /// </summary>
    static string Name(int level) => LanguageManager.Instance.GetString((level + 300).ToString());

    [Fact]
    public void StartsToTheStartScreenWithTheFirstLevelsName()
    {
        Harness.StartGame();
        Assert.True(Harness.IsOpen(WindowName.Window_Start));
        Assert.False(string.IsNullOrEmpty(Name(0)));
        Assert.Contains("1." + Name(0), Host.ScreenText());
        Assert.False(Harness.IsOpen(WindowName.Window_Bag));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void BrowsesTheUnlockedLevelsAndStartsOne()
    {
        Harness.StartGame();
        var start = Harness.Win<Window_Start>(WindowName.Window_Start);
        // On a fresh save only the first level is open, so both arrows are disabled.
        Assert.False(start.m_Pre.enabled);
        Assert.False(start.m_Next.enabled);
        // LevelNow 2 opens the first three levels, and after the restart the start screen shows
        // the furthest of them.
        GameDataManager.LevelNow = 2;
        Harness.Restart();
        start = Harness.Win<Window_Start>(WindowName.Window_Start);
        Assert.Contains("3." + Name(2), Host.ScreenText());
        Assert.True(start.m_Pre.enabled);
        // One step back shows the second level; starting it loads Level2, whose bag text pairs the
        // one-based number with the zero-based name key.
        start.Btn_Next(-1);
        Harness.Run(0.5f);
        Assert.True(start.m_Next.enabled);
        start.Btn_StartGame();
        Harness.Run(0.1f);
        Assert.Equal(LevelName.Level2, LevelManager.Instance.m_LevelNow.m_LevelName);
        Assert.False(Harness.IsOpen(WindowName.Window_Start));
        Assert.True(Harness.IsOpen(WindowName.Window_Bag) && Harness.IsOpen(WindowName.Window_Common));
        Assert.Equal("No.2——" + Name(1), Harness.Bag.m_BagText.text);
    }

    [Fact]
    public void PastTheLastLevelTheStartButtonOpensMoreGames()
    {
        Harness.StartGame();
        // UnLockAll sets LevelNow to 26, the last level.
        Harness.Win<Window_Start>(WindowName.Window_Start).Btn_UnLockAll();
        Assert.Equal(26, GameDataManager.LevelNow);
        Harness.Restart();
        var start = Harness.Win<Window_Start>(WindowName.Window_Start);
        Assert.Contains("26." + Name(25), Host.ScreenText());
        // One page past the last level disables Next, and the start button then logs the
        // more-games link instead of loading a level.
        start.Btn_Next(1);
        Harness.Run(0.5f);
        Assert.Contains(LanguageManager.Instance.GetString(LanguageID.MoreGame), Host.ScreenText());   // the print writes a new line as \\n
        Assert.False(start.m_Next.enabled);
        start.Btn_StartGame();
        Assert.Contains(Host.Log, l => l.Contains(AppConst.MoreGameUrl));
        Assert.Null(LevelManager.Instance.m_LevelNow);
    }

    [Fact]
    public void ProgressHintsAndAdCountsSurviveARestart()
    {
        Harness.StartGame();
        // LevelNow keeps its highest value: 5 and then 3 reads back 5 after the restart.
        GameDataManager.LevelNow = 5;
        GameDataManager.LevelNow = 3;
        GameDataManager.SetHint("L7H1");
        GameDataManager.SetAdCount("L7Count", "2");
        Harness.Restart();
        Assert.Equal(5, GameDataManager.LevelNow);
        Assert.True(GameDataManager.GetHint("L7H1"));
        Assert.False(GameDataManager.GetHint("L7H2"));
        Assert.Equal(2, GameDataManager.GetAdCount("L7Count"));
        // The first level's hint L0H1 reads as unlocked without ever being set.
        Assert.True(GameDataManager.GetHint("L0H1"));
    }

    [Fact]
    public void ADamagedSaveStartsAfresh()
    {
        Harness.StartGame();
        GameDataManager.LevelNow = 4;
        // The Setting file is cut off mid-array, so the reload logs the damaged-save error and
        // LevelNow falls back to 0, while the start screen still opens.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "Setting"), "{\"keys\":[\"LevelNow\"");
        Harness.Restart();
        Assert.Contains(Harness.Errors, l => l.Contains("设置存档损坏"));
        Assert.Equal(0, GameDataManager.LevelNow);
        Assert.True(Harness.IsOpen(WindowName.Window_Start));
    }

    [Fact]
    public void ClearDeletesTheSave()
    {
        Harness.StartGame();
        GameDataManager.LevelNow = 4;
        // Btn_Clear deletes the Setting file, so the restart begins again at level 0.
        Harness.Win<Window_Start>(WindowName.Window_Start).Btn_Clear();
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Setting")));
        Harness.Restart();
        Assert.Equal(0, GameDataManager.LevelNow);
    }

    [Theory]
    [InlineData(SystemLanguage.ChineseSimplified, Language.中文)]
    [InlineData(SystemLanguage.English, Language.English)]
    [InlineData(SystemLanguage.Japanese, Language.日语)]
    [InlineData(SystemLanguage.Korean, Language.韩语)]
    [InlineData(SystemLanguage.French, Language.English)]
    public void TheLanguageFollowsTheSystemLanguage(SystemLanguage system, Language expected)
    {
        // Simplified Chinese, English, Japanese and Korean each map to their own Language value,
        // and French falls back to English; the choice is both active in LanguageManager and
        // saved.
        Harness.StartGame(system);
        Assert.Equal((int)expected, LanguageManager.Instance.m_LanguageNow);
        Assert.Equal((int)expected, GameDataManager.Language);
        Assert.True(Harness.IsOpen(WindowName.Window_Start));
        Assert.Contains("1." + Name(0), Host.ScreenText());
        Assert.Empty(Harness.Errors);
    }
}
