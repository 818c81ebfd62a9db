using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static singletons: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as its scene does and drives it through the host's calls.</summary>
public static class Harness
{
    /// <summary>A new install: fresh save folder, the GameManager object, frames until the start window is open.</summary>
    public static void StartGame(SystemLanguage lang = SystemLanguage.English)
    {
        // Each start gets its own random folder under the temp path, so no save carries over from
        // another test.
        string dir = Path.Combine(Path.GetTempPath(), "GameTests", Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        Restart(lang);
    }

    /// <summary>A second start of the game over the same save folder.</summary>
    public static void Restart(SystemLanguage lang = SystemLanguage.English)
    {
        // The path is read before Host.Reset and set again after it, so the restarted game opens
        // the same save folder.
        string dir = Application.persistentDataPath;
        Host.Reset();
        Application.persistentDataPath = dir;
        Application.systemLanguage = lang;
        new GameObject("GameManager").AddComponent<GameManager>();
        Run(0.2f);
    }

    public static LevelBase StartLevel(LevelName name)
    {
        GameManager.Instance.StartMission((int)name);
        Run(0.1f);
        return LevelManager.Instance.m_LevelNow;
    }

    public static T Open<T>(LevelName name) where T : LevelBase
    {
        StartGame();
        return (T)StartLevel(name);
    }

    public static void Run(float seconds) => Host.Run(seconds);

    /// <summary>The scene's OperationClick with m_SelectItemName: the item is selected, then the handler is sent.</summary>
    public static void Use(string item, string handler)
    {
        Select(item);
        Do(handler);
    }

    /// <summary>Runs the level on and checks it ended, won or lost, with no error logged.</summary>
    public static void Ends(float seconds, bool won)
    {
        Run(seconds);
        // Errors are checked first, so a logged exception shows as the failure instead of a
        // missing result.
        Assert.True(Errors.Length == 0, string.Join("\n", Errors));
        Assert.True(won ? Won : Lost, Host.ScreenText());
    }

    public static Window_Bag Bag => Win<Window_Bag>(WindowName.Window_Bag);

    public static T Win<T>(WindowName name) where T : WindowBase => WindowManager.Instance.GetWindow<T>(name);

    public static bool IsOpen(WindowName name)
    {
        var window = Win<WindowBase>(name);
        return window != null && window.gameObject.activeInHierarchy;
    }

    /// <summary>Gets the item and taps it in the bag, as the player selects it.</summary>
    public static BagItem Select(string item)
    {
        if (!Bag.HasItem(item)) Bag.GetItem(item);
        var slot = Bag.m_BusyItems.First(i => i.m_Info.m_ItemName == item);
        // Taps only when not already selected, because a second tap would put the item down.
        if (!Bag.IsSelect(item)) slot.OnPointerClick(null);
        return slot;
    }

    /// <summary>Sends the operation's message to the level, as OperationClick does.</summary>
    public static void Do(string operation, string parameter = null) =>
        LevelManager.Instance.m_LevelNow.SendMessage(operation, parameter, SendMessageOptions.DontRequireReceiver);

    /// <summary>
    /// Null unless the result window is active in the hierarchy, so Won and Lost are false while it
    /// is closed.
    /// </summary>
    public static Window_Result Result() => IsOpen(WindowName.Window_Result) ? Win<Window_Result>(WindowName.Window_Result) : null;

    /// <summary>The result window is open showing the win.</summary>
    public static bool Won => Result() != null && Result().m_ResultGos[0].activeSelf;

    /// <summary>
    /// Index 1 of m_ResultGos is the loss view, index 0 the win.
    /// </summary>
    public static bool Lost => Result() != null && Result().m_ResultGos[1].activeSelf;

    /// <summary>
    /// Only log lines starting with "Error" or "Exception" count.
    /// </summary>
    public static string[] Errors => Host.Log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")).ToArray();
}
