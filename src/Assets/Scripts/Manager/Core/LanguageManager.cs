/*
 * Loads localized strings from a JSON table in the game-data bundle and serves them by key. Init
 * picks a column from the device's system language, stores that choice in the saved settings, then
 * fills a dictionary that maps each row's first cell to the cell in that column. Lookups by string
 * or by LanguageID return an empty string and log an error when the key is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    #region Private Fields

    private static LanguageManager m_Instance;

    private Dictionary<string, string> m_LanguageDic = new Dictionary<string, string>();

    #endregion Private Fields


    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Column index into each table row. Values come from the Language enum, which starts at 1 so
    /// that column 0 stays free for the key.
    /// </summary>
    public int m_LanguageNow { get; private set; }

    public void Init()
    {
        m_LanguageNow = GameDataManager.Language = GetNowLanguage();
        GetLanguageInfo();
    }

    public void GetLanguageInfo()
    {
        // Clearing first means a second call, for example after m_LanguageNow changes, rebuilds
        // the dictionary instead of appending to it. A repeated key in the table makes Add throw.
        m_LanguageDic.Clear();
        var m_TextAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "GameData_Language");
        var m_GameDatas = JsonUtility.FromJson<GameDatas>(m_TextAsset.text);
        for (int i = 0; i < m_GameDatas.Datas.Length; i++)
        {
            m_LanguageDic.Add(m_GameDatas.Datas[i].Data[0], m_GameDatas.Datas[i].Data[m_LanguageNow]);
        }
    }

    public string GetString(string ID)
    {
        string m_Result = string.Empty;
        if (!m_LanguageDic.TryGetValue(ID, out m_Result))
        {
            m_Result = string.Empty;
            Debug.LogError(string.Format("ID = {0} Language Not Found", ID));
        }
        return m_Result;
    }

    public string GetString(LanguageID LanguageID)
    {
        string m_Result = string.Empty;
        // The enum's integer value is the key, so a member worth 12 is looked up as "12".
        if (!m_LanguageDic.TryGetValue(((int)LanguageID).ToString(), out m_Result))
        {
            m_Result = string.Empty;
            Debug.LogError(string.Format("ID = {0} Language Not Found", ((int)LanguageID).ToString()));
        }
        return m_Result;
    }

    public int GetNowLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese: return (int)Language.中文;
            case SystemLanguage.English: return (int)Language.English;
            case SystemLanguage.Japanese: return (int)Language.日语;
            case SystemLanguage.Korean: return (int)Language.韩语;
            // Any other system language falls back to English, which is column 2.
            default: return (int)Language.English;
        }
    }
}

public enum Language
{
    中文=1,
    English,
    日语,
    韩语
}
