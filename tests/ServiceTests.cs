/*
 * Drives a started game through Harness and Host and checks the side services: music and effects
 * across screens and app pauses, ByteDance banners, the interstitial count, ad reload retries, the
 * offline tip, screenshot sharing, the log overlay and frame-rate readout, and sprite frame
 * animation. Each test starts a fresh game, optionally under a system language. It advances time
 * with Harness.Run and reads Host.Log lines, GUI texts or component fields. Native calls are
 * checked by counting recorded log lines that contain the call text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs: sound, ads, shake and share, the console overlay and FPS counter, frame animation.
public class ServiceTests
{
    /// <summary>
    /// Counts the recorded Host.Log lines that contain the text, so repeated calls add up; two
    /// banner shows make Count("ShowBanner") return 2.
    /// </summary>
    static int Count(string call) => Host.Log.Count(l => l.Contains(call));

    [Fact]
    public void MusicFollowsTheScreensAndMutesWhileThePlayerIsAway()
    {
        Harness.StartGame();
        var bgm = SoundManager.Instance.m_ASBGM;
        Assert.Equal("bgm_main", bgm.clip.name);
        Assert.True(bgm.isPlaying && bgm.loop);
        Host.ApplicationPause(true);                      // nothing asked for the pause yet
        Assert.False(bgm.mute);
        // The like button logs the like link; after this and entering Level3, the next app pause
        // mutes both sources and stops time, and resuming undoes both.
        Harness.Win<Window_Start>(WindowName.Window_Start).Btn_Like();
        Assert.Contains(Host.Log, l => l.Contains(AppConst.LikeUrl));
        Harness.StartLevel(LevelName.Level3);
        Assert.Equal("effect_dongcidaci", bgm.clip.name);
        Harness.Run(3.1f);
        Host.ApplicationPause(true);
        Assert.True(bgm.mute && SoundManager.Instance.m_ASEffect.mute);
        Assert.Equal(0f, Time.timeScale);
        Host.ApplicationPause(false);
        Assert.False(bgm.mute);
        Assert.Equal(1f, Time.timeScale);

        // A sound scale of 0 zeroes the effect source's volume, and StopBGM leaves the music
        // source not playing.
        SoundManager.Instance.SetSoundScale(0);
        Assert.Equal(0f, SoundManager.Instance.m_ASEffect.volume);
        SoundManager.Instance.StopBGM();
        Assert.False(bgm.isPlaying);
    }

    [Fact]
    public void BannersShowOnPauseAndResultOnChineseSystems()
    {
        // Under Simplified Chinese the ByteDance SDK is initialised exactly once at start, and
        // banner calls are then counted through pause and result.
        Harness.StartGame(SystemLanguage.ChineseSimplified);
        Assert.Equal(1, Count("Init(\"" + AppConst.ByteDanceAppID));
        Harness.StartLevel(LevelName.Level1);
        Harness.Win<Window_Common>(WindowName.Window_Common).Btn_Pause();
        Assert.Equal(1, Count("ShowBanner"));
        Harness.Win<Window_Pause>(WindowName.Window_Pause).Btn_CloseWindow();
        Assert.Equal(1, Count("HideBanner"));
        // Failing with 0 opens the result within 0.2 s, which shows a second banner, so the count
        // goes from 1 to 2.
        LevelManager.Instance.m_LevelNow.Failed(0);
        Harness.Run(0.2f);
        Assert.Equal(2, Count("ShowBanner"));
    }

    [Fact]
    public void TheInterstitialShowsAfterThreePasses()
    {
        Harness.StartGame();
        Host.SetAdReady(AppConst.UnityInterPlaceId);
        // Starting from 1, this pass makes 2 and shows no ad, leaving time stopped by the result
        // window; the pass after it is the third.
        GameDataManager.PassLevelCount = 1;
        Harness.StartLevel(LevelName.Level1).Success(0);
        Harness.Run(0.2f);
        Assert.Equal(2, GameDataManager.PassLevelCount);      // two passes: no ad
        Assert.Equal(0f, Time.timeScale);
        Harness.Result().Btn_Next();
        LevelManager.Instance.m_LevelNow.Success(0);
        Harness.Run(0.2f);
        Assert.Equal(0, GameDataManager.PassLevelCount);      // the third shows it and starts counting again
        Assert.True(AdManager.Instance.m_ShowPause);
        Assert.Equal(1f, Time.timeScale);                     // the video's end gives the time back
    }

    [Fact]
    public void AVideoPausesTheGameUnlessATransitionRuns()
    {
        Harness.StartGame(SystemLanguage.ChineseSimplified);
        // m_ShowPause lets a video start pause the game; a raycast-blocking loading background
        // stands for a running transition, and then the start is ignored.
        AdManager.Instance.m_ShowPause = true;
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;     // a transition is running: no pause
        AdManager.Instance.OnByteDanceVideoStart(AppConst.ByteDanceInterID);
        Harness.Run(0.05f);
        Assert.Equal(1f, Time.timeScale);
        UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        AdManager.Instance.OnByteDanceVideoStart(AppConst.ByteDanceInterID);
        Harness.Run(0.05f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(SoundManager.Instance.m_ASBGM.mute);
        // Closing under the reward video ID still undoes the pause and mute begun under the
        // interstitial ID.
        AdManager.Instance.OnByteDanceVideoClose(AppConst.ByteDanceRewardVideoID);
        Harness.Run(0.05f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(SoundManager.Instance.m_ASBGM.mute);
    }

    [Fact]
    public void FailedAdLoadsRetryWithADoublingDelay()
    {
        Harness.StartGame(SystemLanguage.ChineseSimplified);
        Assert.Equal(1, Count("LoadRewardVideoAd"));
        // The first failure schedules a reload after 3 s: still one load at 2.9 s, a second by 3.1
        // s.
        AdManager.Instance.OnByteDanceRewardVideoLoadFailed(AppConst.ByteDanceRewardVideoID);
        Harness.Run(2.9f);
        Assert.Equal(1, Count("LoadRewardVideoAd"));
        Harness.Run(0.2f);
        Assert.Equal(2, Count("LoadRewardVideoAd"));
        // A second failure doubles the wait to 6 s: still two loads at 5.8 s, three by 6.1 s.
        AdManager.Instance.OnByteDanceRewardVideoLoadFailed(AppConst.ByteDanceRewardVideoID);
        Harness.Run(5.8f);
        Assert.Equal(2, Count("LoadRewardVideoAd"));
        Harness.Run(0.3f);
        Assert.Equal(3, Count("LoadRewardVideoAd"));
    }

    [Fact]
    public void OfflineTheTipShowsFromTheThirdLevelOn()
    {
        Harness.StartGame();
        // Offline at LevelNow 0 the tip stays closed; once LevelNow is 2, the third level, the
        // TipNet dialog opens within 0.1 s.
        Application.internetReachability = NetworkReachability.NotReachable;
        Harness.Run(0.1f);
        Assert.False(Harness.IsOpen(WindowName.Window_CW));
        GameDataManager.LevelNow = 2;
        Harness.Run(0.1f);
        var cw = Harness.Win<Window_CW>(WindowName.Window_CW);
        Assert.True(Harness.IsOpen(WindowName.Window_CW));
        Assert.Equal(LanguageManager.Instance.GetString(LanguageID.TipNet), cw.m_CWContent.text);
        cw.Btn_CWYes();
        Harness.Run(0.05f);
        Assert.True(Harness.IsOpen(WindowName.Window_CW));   // still offline: it comes back
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        cw.Btn_CWYes();
        Harness.Run(0.05f);
        Assert.False(Harness.IsOpen(WindowName.Window_CW));
    }

    [Fact]
    public void TheFinalLevelSharesAScreenshot()
    {
        Harness.StartGame();
        var level = (Level26)Harness.StartLevel(LevelName.Level26);
        string shot = Path.Combine(Application.persistentDataPath, "ScreenShot.jpg");
        // The share button disables itself and nothing is written in the same frame; by 0.1 s the
        // screenshot exists and one native Share call passes two empty strings and the path joined
        // with a forward slash.
        level.Btn_Share();
        Assert.False(level.m_Share.enabled);
        Assert.False(File.Exists(shot));
        Harness.Run(0.1f);
        Assert.True(new FileInfo(shot).Length > 0);
        Assert.Equal(1, Count("com.talletra.MyUtility.Share(\"\", \"\", \"" + Application.persistentDataPath + "/ScreenShot.jpg\")"));
    }

    [Fact]
    public void TheConsoleOverlayShowsTheLogAndTheFpsCounterTheRate()
    {
        Harness.StartGame();
        // The overlay draws through the GUI, so its title, the logged warning and the Clear button
        // show up in Host.GuiTexts after a frame.
        Harness.Win<Window_Start>(WindowName.Window_Start).Btn_OpenConsolo();
        Debug.LogWarning("something odd");
        Harness.Run(0.05f);
        Assert.Contains("Console", Host.GuiTexts);
        Assert.Contains("something odd", Host.GuiTexts);
        Assert.Contains("Clear", Host.GuiTexts);

        var console = GameManager.Instance.GetComponent<LogToScreen>();
        console.m_DrawWindow = false;
        Harness.Run(0.05f);
        Assert.DoesNotContain("Console", Host.GuiTexts);
        // An error sets m_DrawWindow back to true at once, without running a frame.
        Debug.LogError("broken");
        Assert.True(console.m_DrawWindow);               // an error opens it again

        // After a second of frames the counter draws an integer within 2 of 1/Host.FrameTime; at a
        // frame time of 1/60 s that is 58 to 62.
        Object.Destroy(console);
        GameManager.Instance.gameObject.AddComponent<FPSCounter>();
        Harness.Run(1f);
        Assert.Contains(Host.GuiTexts, t => int.TryParse(t, out int fps) && System.Math.Abs(fps - 1 / Host.FrameTime) <= 2);
    }

    /// <summary>
    /// Builds the object inactive, adds and configures the component, then activates it, so the
    /// animation's start-up sees the sprites, type, loop and end action already set. Sprites are
    /// loaded from the textures bundle as f0, f1 and so on; a count of 0 gives an empty array.
    /// </summary>
    static PlayFrameBySprites Frames(int count, PlayFrameType type, bool loop, PlayFrameEndType end = PlayFrameEndType.None)
    {
        var go = new GameObject("Anim");
        go.SetActive(false);
        var anim = go.AddComponent<PlayFrameBySprites>();
        anim.m_FrameTime = 0.09f;                         // a frame a tenth of a second, whatever the float sums
        anim.m_Sprites = Enumerable.Range(0, count)
            .Select(i => AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "f" + i)).ToArray();
        anim.m_PlayType = type;
        anim.m_Loop = loop;
        anim.m_EndType = end;
        go.SetActive(true);
        return anim;
    }

    /// <summary>
    /// The name of the sprite on the Image, or null when none is set.
    /// </summary>
    static string Frame(PlayFrameBySprites anim) => anim.GetComponent<Image>().sprite?.name;

    [Fact]
    public void FramesPlayForwardPingPongStopAndEnd()
    {
        Harness.StartGame();
        var forward = Frames(3, PlayFrameType.Forward, true);
        var pingPong = Frames(3, PlayFrameType.PingPong, true);
        var once = Frames(2, PlayFrameType.Forward, false, PlayFrameEndType.Disable);
        var gone = Frames(2, PlayFrameType.PingPong, false, PlayFrameEndType.Destroy);
        var empty = Frames(0, PlayFrameType.Forward, true);
        Assert.Equal("f0", Frame(forward));
        string seen = "", seenPingPong = "";
        // Each 0.1 s step passes one 0.09 s frame: forward over three sprites reads 1,2,0,1,2,0,
        // and ping-pong turns at both ends and reads 1,2,1,0,1,2. By then the one-shot pair has
        // ended, the Disable one inactive and the Destroy one equal to null.
        for (int i = 0; i < 6; i++)
        {
            Harness.Run(0.1f);
            seen += Frame(forward).Substring(1);
            seenPingPong += Frame(pingPong).Substring(1);
        }
        Assert.Equal("120120", seen);
        Assert.Equal("121012", seenPingPong);
        Assert.False(once.gameObject.activeSelf);
        Assert.True(gone == null);
        Assert.Null(Frame(empty));

        // The seventh step lands forward on f1; Stop holds it there through 0.2 s, and Play goes
        // back to f0 at once.
        Harness.Run(0.1f);
        forward.Stop();
        Harness.Run(0.2f);
        Assert.Equal("f1", Frame(forward));
        forward.Play();
        Assert.Equal("f0", Frame(forward));
        Harness.Run(0.1f);
        Assert.Equal("f1", Frame(forward));
    }
}
