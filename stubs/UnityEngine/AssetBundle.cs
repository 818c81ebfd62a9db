// Stand-in of Unity (UnityEngine): AssetBundle over a folder, its requests, and the asset types (Sprite, TextAsset, clips, textures). Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

/// <summary>Art (no picture): a blank with a name. Partial so the periphery may add members.</summary>
public partial class Sprite : Object { }
public partial class AudioClip : Object { public float length => 1f; }
public partial class AnimationClip : Object { public float length => 1f; }
public class TextAsset : Object
{
    public TextAsset() : this("") { }
    public TextAsset(string text) { this.text = text ?? ""; }
    public string text { get; }
    public override string ToString() => text;
}

/// <summary>A bundle is a folder: `name.json`/`name.txt` files are text assets or prefabs; art is blank.</summary>
public class AssetBundle : Object
{
    readonly string m_Folder;
    readonly Dictionary<(string, Type), Object> m_Cache = new Dictionary<(string, Type), Object>();

    AssetBundle(string folder) { m_Folder = folder; m_Name = Path.GetFileName(folder.TrimEnd('/', '\\')); }

    public static AssetBundleCreateRequest LoadFromFileAsync(string path)
    {
        // Unity opens a bundle archive file at this path, but here the path must be a folder.
        bool found = Directory.Exists(path);
        if (!found) Debug.LogError("Unable to open archive file: " + path);
        return new AssetBundleCreateRequest(found ? new AssetBundle(path) : null);
    }

    public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
    public Object LoadAsset(string name, Type type)
    {
        if (m_Destroyed || string.IsNullOrEmpty(name)) return null;
        name = Path.GetFileNameWithoutExtension(name);
        var key = (name.ToLowerInvariant(), type);
        if (m_Cache.TryGetValue(key, out var cached) && !IsNull(cached)) return cached;
        var asset = Load(name, type);
        if (asset != null) m_Cache[key] = asset;
        return asset;
    }

    public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
    public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest(LoadAsset(name, type));


    string File(string name)
    {
        if (!Directory.Exists(m_Folder)) return null;
        foreach (var f in Directory.GetFiles(m_Folder))
        {
            var ext = Path.GetExtension(f).ToLowerInvariant();
            if ((ext == ".json" || ext == ".txt") && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) return f;
        }
        return null;
    }

    Object Load(string name, Type type)
    {
        var file = File(name);
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            var go = file == null ? null : Prefab.Load(file, name);
            return type == typeof(GameObject) || go == null ? go : go.GetComponent(type);
        }
        if (type == typeof(TextAsset)) return file == null ? null : new TextAsset(System.IO.File.ReadAllText(file)) { name = name };
        return Prefab.BlankAsset(type, name);
    }
}

public class AssetBundleCreateRequest : AsyncOperation
{
    internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; }
    public AssetBundle assetBundle { get; }
}

public class AssetBundleRequest : AsyncOperation
{
    internal AssetBundleRequest(Object asset) { this.asset = asset; }
    public Object asset { get; }
}
