// Stand-in of Unity (UnityEngine): the prefab loader (a JSON tree of nodes and component values) with blank placeholders. Not Unity's code; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.UI;

namespace UnityEngine;

/// <summary>
/// Reads a prefab file: node = { "name"?, "active"?, "components": { TypeName: { field or property: value } }, "children": [node...] }.
/// Every node gets a RectTransform. Strings given to engine-object fields are paths from the root. Then serialized reference
/// fields still empty get blank placeholders (child nodes named after the field, or blank assets). The result is an asset.
/// </summary>
internal static class Prefab
{
    const int BlankArrayLength = 10;
    static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

    internal static GameObject Load(string file, string name)
    {
        JsonElement root;
        try
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            root = doc.RootElement.Clone();
        }
        catch (JsonException e) { Debug.LogError("Prefab " + name + ": " + e.Message); return null; }
        bool was = GameObject.s_MakingAssets;
        GameObject.s_MakingAssets = true;
        try { return new Loader(name).Build(root); }
        finally { GameObject.s_MakingAssets = was; }
    }

    sealed class Loader
    {
        readonly string m_Prefab;
        GameObject m_Root;
        readonly List<(GameObject go, JsonElement e)> m_Nodes = new List<(GameObject, JsonElement)>();

        public Loader(string prefab) { m_Prefab = prefab; }

        public GameObject Build(JsonElement root)
        {
            m_Root = Node(root, m_Prefab, null);
            foreach (var (go, e) in m_Nodes) Apply(go, e);
            var own = m_Nodes.SelectMany(n => n.go.m_Components).Where(c => Serialization.IsGameType(c.GetType())).ToList();
            foreach (var c in own) FillBlanks(c, 0);
            foreach (var a in m_Root.Tree().SelectMany(g => g.GetComponents<Animation>())) if (a.clip == null) a.clip = new AnimationClip { name = a.name };
            return m_Root;
        }

        GameObject Node(JsonElement e, string defaultName, Transform parent)
        {
            string name = e.TryGetProperty("name", out var n) && n.ValueKind == JsonValueKind.String ? n.GetString() : defaultName;
            var go = new GameObject(name, true, true);
            if (parent != null) go.transform.LinkTo(parent);
            if (e.TryGetProperty("active", out var a) && a.ValueKind == JsonValueKind.False) go.m_Active = false;
            m_Nodes.Add((go, e));
            if (e.TryGetProperty("components", out var comps) && comps.ValueKind == JsonValueKind.Object)
                foreach (var p in comps.EnumerateObject())
                {
                    var t = FindType(p.Name);
                    if (t == null) Debug.LogError("Prefab " + m_Prefab + ": no component type " + p.Name);
                    else if (Exact(go, t) == null) go.AddComponent(t);
                }
            if (e.TryGetProperty("children", out var children) && children.ValueKind == JsonValueKind.Array)
                foreach (var c in children.EnumerateArray()) Node(c, "GameObject", go.transform);
            return go;
        }

        static Component Exact(GameObject go, Type t) => t == typeof(Transform) ? go.transform : go.m_Components.FirstOrDefault(c => c.GetType() == t);

        /// <summary>Component values: a game component's serialized fields, an engine component's public properties.</summary>
        void Apply(GameObject go, JsonElement e)
        {
            if (!e.TryGetProperty("components", out var comps) || comps.ValueKind != JsonValueKind.Object) return;
            foreach (var p in comps.EnumerateObject())
            {
                var t = FindType(p.Name);
                var c = t == null ? null : Exact(go, t);
                if (c == null || p.Value.ValueKind != JsonValueKind.Object) continue;
                if (Serialization.IsGameType(t)) { JsonUtility.ReadObject(p.Value, c, t, false, Resolve, 0); continue; }
                foreach (var v in p.Value.EnumerateObject())
                {
                    var prop = t.GetProperty(v.Name, BindingFlags.Public | BindingFlags.Instance);
                    var field = prop == null ? t.GetField(v.Name, BindingFlags.Public | BindingFlags.Instance) : null;
                    if (prop?.CanWrite == true) prop.SetValue(c, JsonUtility.ReadValue(v.Value, prop.PropertyType, prop.GetValue(c), Resolve, 0));
                    else if (field != null) field.SetValue(c, JsonUtility.ReadValue(v.Value, field.FieldType, field.GetValue(c), Resolve, 0));
                    else Debug.LogWarning("Prefab " + m_Prefab + ": " + p.Name + " has no settable " + v.Name);
                }
            }
        }

        /// <summary>A path from the root stands for that node's GameObject or its component of the slot's type (added if missing).</summary>
        bool Resolve(JsonElement v, Type t, out object result)
        {
            result = null;
            if (v.ValueKind == JsonValueKind.Null) return true;
            if (v.ValueKind != JsonValueKind.String) return false;
            string path = v.GetString();
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) { result = BlankAsset(t, path); return true; }
            var node = path == "" || path == "." ? m_Root.transform : m_Root.transform.Find(path);
            if (node == null) { Debug.LogWarning("Prefab " + m_Prefab + ": no node " + path); return false; }
            if (t == typeof(GameObject)) result = node.gameObject;
            else result = node.GetComponent(t) ?? (t.IsAbstract ? null : node.gameObject.AddComponent(t));
            return true;
        }

        /// <summary>Blanks for the serialized reference fields still empty; strings and other arrays made non-null.</summary>
        void FillBlanks(Component comp, int level)
        {
            foreach (var f in Serialization.Fields(comp.GetType()))
            {
                Type ft = f.FieldType, et = Serialization.ElementType(ft);
                object value = f.GetValue(comp);
                if (Serialization.IsObject(ft))
                {
                    if (level <= 1 && Object.IsNull((Object)value)) f.SetValue(comp, Blank(ft, f.Name, comp.transform, level));
                }
                else if (et != null && Serialization.IsObject(et) && level <= 1)
                {
                    var list = (IList)value;
                    int count = list == null || list.Count == 0 ? BlankArrayLength : list.Count;
                    IList filled = ft.IsArray ? Array.CreateInstance(et, count) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < count; i++)
                    {
                        var x = list != null && i < list.Count ? (Object)list[i] : null;
                        if (Object.IsNull(x)) x = Blank(et, f.Name + "[" + i + "]", comp.transform, level);
                        if (ft.IsArray) filled[i] = x; else filled.Add(x);
                    }
                    f.SetValue(comp, filled);
                }
                else if (value == null) f.SetValue(comp, JsonUtility.Default(ft, 0));
            }
        }

        /// <summary>A blank for a reference slot: a new child node (RectTransform + Image, or Text for Text slots, plus the
        /// slot's own component type; its graphics are raycast targets only for a
        /// pointer handler), or a blank asset.</summary>
        Object Blank(Type t, string name, Transform under, int level)
        {
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return BlankAsset(t, name);
            Type ct = t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t) ? null : t;
            if (ct != null && ct.IsAbstract) ct = t.IsAssignableFrom(typeof(Image)) ? typeof(Image) : null;
            if (ct == null && t != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(t)) return null;
            var go = new GameObject(name, true, true);
            go.transform.LinkTo(under);
            if (ct == null || !typeof(Graphic).IsAssignableFrom(ct)) go.AddComponent<Image>();
            var c = ct == null ? null : Exact(go, ct) ?? go.AddComponent(ct);
            if (!(c is EventSystems.IEventSystemHandler))   // missing art catches no pointer; blank handlers (items, buttons) do
                foreach (var g in go.GetComponents<Graphic>()) g.raycastTarget = false;
            if (ct == null) return t == typeof(GameObject) ? go : (Object)go.transform;
            if (Serialization.IsGameType(ct)) FillBlanks(c, level + 1);
            return c;
        }
    }

    /// <summary>Missing art: a blank asset of that type named `name` (Sprite, AudioClip, AnimationClip...).</summary>
    internal static Object BlankAsset(Type t, string name)
    {
        if (t.IsAbstract || t == typeof(Object) || t == typeof(AssetBundle)) return null;
        var o = (Object)Activator.CreateInstance(t, true);
        o.name = name;
        return o;
    }

    /// <summary>A component type by name (or full name) among all loaded assemblies, the game's own first.</summary>
    internal static Type FindType(string name)
    {
        lock (s_Types)
        {
            if (s_Types.TryGetValue(name, out var known)) return known;
            Type found = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a == typeof(Object).Assembly ? 1 : 0))
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                found = types.FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x));
                if (found != null) break;
            }
            if (found != null) s_Types[name] = found;
            return found;
        }
    }
}
