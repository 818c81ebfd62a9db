// Stand-in of Unity (UnityEngine): AssetBundle over a folder, its requests, and the asset types (Sprite, TextAsset, clips, textures). Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>Art (no picture): a blank with a name. Partial so the periphery may add members.</summary>
    public partial class Sprite : Object
    {
        public Rect rect => new Rect(0, 0, 100, 100);
        public Vector2 pivot => new Vector2(50, 50);
        public Texture2D texture => null;
    }
    public partial class AudioClip : Object { public float length => 1f; }
    public partial class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public bool legacy { get; set; } = true;
    }
    public class Texture : Object
    {
        public virtual int width { get; set; } = 100;
        public virtual int height { get; set; } = 100;
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class TextAsset : Object
    {
        string m_Text = "";
        public TextAsset() { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
        public byte[] bytes => Encoding.UTF8.GetBytes(m_Text);
        public override string ToString() => m_Text;
    }

    /// <summary>A bundle is a folder: `name.json`/`name.txt` files are text assets or prefabs; art is blank.</summary>
    public class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        readonly string m_Folder;
        readonly Dictionary<(string, Type), Object> m_Cache = new Dictionary<(string, Type), Object>();

        AssetBundle(string folder) { m_Folder = folder; m_Name = Path.GetFileName(folder.TrimEnd('/', '\\')); }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest(LoadFromFile(path));
        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            var b = new AssetBundle(path);
            s_Loaded.Add(b);
            return b;
        }
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => s_Loaded.ToArray();
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in s_Loaded.ToArray()) b.Unload(unloadAllObjects); }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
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
        public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, typeof(Object));
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest(LoadAsset(name, type));

        public string[] GetAllAssetNames() => Directory.GetFiles(m_Folder).Select(f => Path.GetFileNameWithoutExtension(f).ToLowerInvariant()).ToArray();
        public bool Contains(string name) => File(name) != null;

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in m_Cache.Values) Host.DestroyNow(o);
            m_Cache.Clear();
            s_Loaded.Remove(this);
            m_Destroyed = true;
        }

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
            if (type == typeof(Object))
            {
                if (file == null) return null;
                var text = System.IO.File.ReadAllText(file);
                return Prefab.LooksLikePrefab(text) ? Prefab.Load(file, name) : new TextAsset(text) { name = name };
            }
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
        public Object[] allAssets => asset == null ? new Object[0] : new[] { asset };
    }
}
