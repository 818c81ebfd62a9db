// Stand-in of Unity (UnityEngine): Application, SystemLanguage, NetworkReachability. Not Unity's code; written from the game's calls.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine;

public enum SystemLanguage
{
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
    Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
    Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
    Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
}

public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

/// <summary>Settings the host may change (Host.Reset puts all but persistentDataPath back to their defaults).</summary>
public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    /// <summary>Raised by Debug.Log/LogWarning/LogError/LogException. Host.Reset removes the handlers.</summary>
    public static event LogCallback logMessageReceived;

    static string s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuaviVia");

    /// <summary>The save folder (created when asked for).</summary>
    public static string persistentDataPath
    {
        get { try { Directory.CreateDirectory(s_PersistentDataPath); } catch (Exception) { } return s_PersistentDataPath; }
        // Settable here; Unity's persistentDataPath is read-only.
        set => s_PersistentDataPath = value;
    }
    public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets");
    /// <summary>
    /// Settable here and taken from the current UI culture; Unity's systemLanguage is read-only.
    /// </summary>
    public static SystemLanguage systemLanguage { get; set; } = FromCulture(CultureInfo.CurrentUICulture);
    public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    public static bool runInBackground { get; set; }

    /// <summary>There is no browser: the address goes to the log.</summary>
    public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

    internal static void RaiseLog(string message, string stackTrace, LogType type)
    {
        try { logMessageReceived?.Invoke(message, stackTrace, type); }
        catch (Exception) { }
    }

    internal static void ResetDefaults()
    {
        logMessageReceived = null;
        systemLanguage = FromCulture(CultureInfo.CurrentUICulture);
        internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        runInBackground = false;
    }

    static SystemLanguage FromCulture(CultureInfo c)
    {
        if (c.Name.Length == 0) return SystemLanguage.English;
        if (c.TwoLetterISOLanguageName == "zh")
            return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO")
                ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
        var neutral = c.IsNeutralCulture ? c : c.Parent;
        return Enum.TryParse(neutral.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;
    }
}
