/*
 * Keeps player settings and bag item data in static dictionaries. Settings are a string-to-string
 * map loaded from the "Setting" file by Init and rewritten in full as JSON after every change, so
 * each typed property parses on read and saves on write. Bag items come from a JSON table in the
 * game-data bundle, keyed by each row's first cell. SerializationDictionary lets JsonUtility,
 * which cannot serialise a Dictionary directly, store one by copying its keys and values into
 * parallel lists.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameDataManager
{
    #region Public Properties

    /// <summary>
    /// Each row array holds the item name at 0, a sprite name at 1 and an item type number at 2, as
    /// GetBagInfo reads them.
    /// </summary>
    public static Dictionary<string, string[]> m_BagItemDic { get; private set; }
    public static Dictionary<string, string> m_SettingDic { get; private set; }

    /// <summary>
    /// AD观看的累积次数
    /// </summary>
    public static int ADWatchCount
    {
        // Stored as text and parsed on each read; a missing key reads as 0.
        get => int.Parse(GetSetttingData("ADWatchCount", "0"));
        set
        {
            SaveSetting("ADWatchCount", value.ToString());
        }
    }

    /// <summary>
    /// 伴随AD的提示只会弹出一次
    /// </summary>
    public static bool IsTipAD
    {
        // Booleans are saved through bool.ToString, so only the exact text "True" reads as true. A
        // missing key reads as false here.
        get => GetSetttingData("IsTipAD", string.Empty) == "True" ? true : false;
        set
        {
            SaveSetting("IsTipAD", value.ToString());
        }
    }

    /// <summary>
    /// 是否第一次进入结算页面请求评价
    /// </summary>
    public static bool IsAppraise
    {
        get => GetSetttingData("Appraise", string.Empty) == "True" ? true : false;
        set
        {
            SaveSetting("Appraise", value.ToString());
        }
    }

    /// <summary>
    /// 音效是否开启
    /// </summary>
    public static bool IsSoundOn
    {
        // Defaults to true, so sound is on until the player changes it.
        get => GetSetttingData("Sound", "True") == "True" ? true : false;
        set
        {
            SaveSetting("Sound", value.ToString());
        }
    }

    /// <summary>
    /// 震动是否开启
    /// </summary>
    public static bool IsShakeOn
    {
        get => GetSetttingData("Shake", "True") == "True" ? true : false;
        set
        {
            SaveSetting("Shake", value.ToString());
        }
    }

    /// <summary>
    /// 语言
    /// </summary>
    public static int Language
    {
        // Reads -1 when never saved. LanguageManager.Init overwrites it with the system language
        // on each start.
        get => int.Parse(GetSetttingData("Language", "-1"));
        set
        {
            SaveSetting("Language", value.ToString());
        }
    }

    /// <summary>
    /// 当前最大解锁等级
    /// </summary>
    public static int LevelNow
    {
        get => int.Parse(GetSetttingData("LevelNow", "0"));
        set
        {
            // Only raises the stored value: with 5 saved, setting 3 or 5 is ignored, and setting 6
            // saves 6.
            if (value <= int.Parse(GetSetttingData("LevelNow", "0")))
            {
                return;
            }
            SaveSetting("LevelNow", value.ToString());
        }
    }

    /// <summary>
    /// 看视频拿全部答案
    /// </summary>
    public static bool GetAllAnswer
    {
        get => GetSetttingData("GetAllAnswer", "False") == "True" ? true : false;
        set
        {
            SaveSetting("GetAllAnswer", value.ToString());
        }
    }

    /// <summary>
    /// 去除广告
    /// </summary>
    public static bool RemoveAd
    {
        get => GetSetttingData("RemoveAd", "False") == "True" ? true : false;
        set
        {
            SaveSetting("RemoveAd", value.ToString());
        }
    }


    /// <summary>
    /// 是否弹出新手教程
    /// </summary>
    public static bool Guide
    {
        get => GetSetttingData("Guide", "False") == "True" ? true : false;
        set
        {
            SaveSetting("Guide", value.ToString());
        }
    }

    /// <summary>
    /// 当前通关个数
    /// </summary>
    public static int PassLevelCount
    {
        get => int.Parse(GetSetttingData("PassLevelCount", "0"));
        set
        {
            SaveSetting("PassLevelCount", value.ToString());
        }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Must run before any property or lookup, because every getter reads m_SettingDic and
    /// GetBagInfo reads m_BagItemDic.
    /// </summary>
    public static void Init()
    {
        InitSettingData();
        InitBagItemDic();
    }

    public static void InitBagItemDic()
    {
        var m_TextAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems");
        var m_GameDatas = JsonUtility.FromJson<GameDatas>(m_TextAsset.text);
        m_BagItemDic = new Dictionary<string, string[]>();
        for (int i = 0; i < m_GameDatas.Datas.Length; i++)
        {
            // A repeated item name in the table makes Add throw.
            m_BagItemDic.Add(m_GameDatas.Datas[i].Data[0], m_GameDatas.Datas[i].Data);
        }
    }

    public static ItemInfo GetBagInfo(string ItemName)
    {
        if (m_BagItemDic.TryGetValue(ItemName, out string[] m_BagData))
        {
            // The type cell is parsed as an int and cast to ItemType, so "2" gives the member with
            // value 2. The sprite is loaded by name on every call.
            var m_BagInfo = new ItemInfo(m_BagData[0], (ItemType)int.Parse(m_BagData[2]));
            m_BagInfo.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, m_BagData[1]);
            return m_BagInfo;
        }
        else
        {
            Debug.LogError("没有道具:" + ItemName + "的信息");
            return null;
        }
    }

    public static void InitSettingData()
    {
        SerializationDictionary<string, string> settingDictionary = null;
        try
        {
            // JSON that cannot be parsed is caught and logged. Either that or a null result leads
            // to an empty settings map below.
            settingDictionary = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Setting"));
        }
        catch (System.Exception e)
        {
            Debug.LogError("设置存档损坏！" + e.ToString());
        }
        if (settingDictionary == null)
        {
            m_SettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_SettingDic = settingDictionary.ToDictionary();
        }
    }

    public static string GetSetttingData(string Key, string DefaultValue = "")
    {
        if (m_SettingDic.TryGetValue(Key, out string Value))
        {
            return Value;
        }
        return DefaultValue;
    }

    public static void SaveSetting(string Key, string Value)
    {
        if (m_SettingDic.ContainsKey(Key))
        {
            m_SettingDic[Key] = Value;
        }
        else
        {
            m_SettingDic.Add(Key, Value);
        }

        // The whole map is serialised and written on every save, so each single change costs a
        // full file rewrite.
        string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
        FileManager.WriteFile("Setting", data);
    }

    public static bool GetHint(string Key)
    {
        // Presence alone counts: SetHint stores an empty value, and any saved key returns true
        // here.
        if (m_SettingDic.TryGetValue(Key, out string Value))
        {
            return true;
        }
        return false;
    }

    public static void SetHint(string Key)
    {
        if (m_SettingDic.ContainsKey(Key))
        {
            m_SettingDic[Key] = string.Empty;
        }
        else
        {
            m_SettingDic.Add(Key, string.Empty);
        }

        string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
        FileManager.WriteFile("Setting", data);
    }

    public static int GetAdCount(string Key)
    {
        if (m_SettingDic.TryGetValue(Key, out string Value))
        {
            // Parsed as an int; reads 0 when the key has never been saved.
            return int.Parse(Value);
        }

        return 0;
    }

    public static void SetAdCount(string Key, string value)
    {

        if (m_SettingDic.ContainsKey(Key))
        {
            m_SettingDic[Key] = value;
        }
        else
        {
            m_SettingDic.Add(Key, value);
        }

        string data = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
        FileManager.WriteFile("Setting", data);
    }

    #endregion Public Methods

}

/// <summary>
/// 在JSON文件中加入List反序列化
/// </summary>
[System.Serializable]
public class SerializationList<T>
{
    [SerializeField]
    private List<T> target;

    public SerializationList(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList()
    {
        return target;
    }

}

/// <summary>
/// 序列化Dictionary
/// </summary>
[System.Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    public List<TKey> keys;
    [SerializeField]
    public List<TValue> values;

    private Dictionary<TKey, TValue> target;

    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }

    public Dictionary<TKey, TValue> ToDictionary()
    {
        return target;
    }

    /// <summary>
    /// JsonUtility calls this before writing. It copies the dictionary into the two serialisable
    /// lists, whose orders match because both come from the same dictionary.
    /// </summary>
    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // After reading, the dictionary is rebuilt from the lists. If they differ in length the
        // extra entries are dropped, so 3 keys and 2 values give 2 pairs.
        var count = System.Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}

/// <summary>
/// Generic table shape for JsonUtility: an array of rows, each of them a string array of cells.
/// </summary>
[System.Serializable]
public class GameDatas
{
    public GameData[] Datas;
}

[System.Serializable]
public class GameData
{
    public string[] Data;
}
