// Stand-in of Unity (UnityEngine): JsonUtility and the serialization rules Instantiate shares. Not Unity's code; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

/// <summary>Unity's serialization rules: which fields are serialized and how values are deep-copied.</summary>
internal static class Serialization
{
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();

    static bool NonSerialized(FieldInfo f) => f.IsDefined(typeof(NonSerializedAttribute), false);
    internal static bool IsGameType(Type t) => t.Assembly != typeof(Object).Assembly;
    internal static bool IsObject(Type t) => typeof(Object).IsAssignableFrom(t);
    static bool IsLeaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3)
        || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect);

    /// <summary>Element type of a T[] or List&lt;T&gt;, else null.</summary>
    internal static Type ElementType(Type t) =>
        t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null)
        : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

    internal static bool IsSerializable(Type t)
    {
        if (IsLeaf(t) || IsObject(t)) return !(t.IsPrimitive && (t == typeof(IntPtr) || t == typeof(UIntPtr)));
        var e = ElementType(t);
        if (e != null) return ElementType(e) == null && IsSerializable(e);
        if (t.IsArray || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t)) return false;
        if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
        return t.IsDefined(typeof(SerializableAttribute), false);
    }

    /// <summary>Serialized fields (public or [SerializeField]; not static, readonly, const or [NonSerialized]), base class first.
    /// For components only the game's own classes are walked.</summary>
    internal static FieldInfo[] Fields(Type type) => s_Fields.GetOrAdd(type, t =>
    {
        var chain = new List<Type>();
        for (var c = t; c != null && c != typeof(object) && (!IsObject(c) || IsGameType(c)); c = c.BaseType) chain.Add(c);
        chain.Reverse();
        return chain.SelectMany(c => c.GetFields(Declared))
            .Where(f => !f.IsInitOnly && !f.IsLiteral && !NonSerialized(f) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType))
            .ToArray();
    });

    internal static object New(Type t, bool runConstructor)
    {
        if (t.IsValueType) return Activator.CreateInstance(t);
        if (runConstructor && t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
        return RuntimeHelpers.GetUninitializedObject(t);
    }

    /// <summary>As Unity's serializer leaves a new component: serialized strings, arrays, lists and classes never null.</summary>
    internal static void FillDefaults(Component c)
    {
        if (!IsGameType(c.GetType())) return;
        foreach (var f in Fields(c.GetType()))
            if (!IsObject(f.FieldType) && f.GetValue(c) == null) f.SetValue(c, JsonUtility.Default(f.FieldType, 1));
    }

    /// <summary>Deep copy by the serialization rules; references to engine objects go through `remap`.</summary>
    internal static object Copy(object v, Type t, Func<Object, Object> remap, int depth = 0)
    {
        if (v == null || depth > 10) return null;
        if (IsLeaf(t)) return v;
        if (v is Object o) return remap(o);
        var e = ElementType(t);
        if (e != null)
        {
            var src = (IList)v;
            if (t.IsArray)
            {
                var a = Array.CreateInstance(e, src.Count);
                for (int i = 0; i < src.Count; i++) a.SetValue(Copy(src[i], e, remap, depth + 1), i);
                return a;
            }
            var l = (IList)Activator.CreateInstance(t);
            foreach (var x in src) l.Add(Copy(x, e, remap, depth + 1));
            return l;
        }
        var copy = New(t, true);
        foreach (var f in Fields(t)) f.SetValue(copy, Copy(f.GetValue(v), f.FieldType, remap, depth + 1));
        return copy;
    }

    /// <summary>Instantiate's copy of one object's state: the game's classes by the serialization rules; the engine's own
    /// classes field by field (values, strings, engine objects and arrays/lists of them; other references keep the new object's own).</summary>
    internal static void CopyState(Object src, Object dst, Func<Object, Object> remap)
    {
        var stop = src is Component ? typeof(Component) : typeof(Object);
        for (var t = src.GetType(); t != null && t != stop && t != typeof(Object); t = t.BaseType)
        {
            if (IsGameType(t))
            {
                foreach (var f in Fields(t)) if (f.DeclaringType == t) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, remap));
                continue;
            }
            foreach (var f in t.GetFields(Declared))
            {
                if (f.IsInitOnly || NonSerialized(f)) continue;
                var ft = f.FieldType;
                var et = ElementType(ft);
                if (ft.IsValueType || ft == typeof(string) || IsObject(ft) || (et != null && (et.IsValueType || et == typeof(string) || IsObject(et))))
                    f.SetValue(dst, Copy(f.GetValue(src), ft, remap));
            }
        }
    }
}

/// <summary>JSON by Unity's rules: serialized fields only, enums as numbers, arrays and List&lt;T&gt;, nested [Serializable] classes,
/// ISerializationCallbackReceiver called; missing strings and arrays read as "" and empty.</summary>
public static class JsonUtility
{
    static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

    public static string ToJson(object obj)
    {
        if (obj == null) return "";
        var sb = new StringBuilder();
        WriteObject(sb, obj, obj.GetType(), 0);
        return sb.ToString();
    }

    public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
    public static object FromJson(string json, Type type)
    {
        if (string.IsNullOrWhiteSpace(json)) return null;
        if (Serialization.IsObject(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
        var root = Parse(json);
        var obj = RuntimeHelpers.GetUninitializedObject(type);
        return ReadObject(root, obj, type, true, null, 0);
    }

    public static void FromJsonOverwrite(string json, object objectToOverwrite)
    {
        if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
        if (string.IsNullOrWhiteSpace(json)) return;
        ReadObject(Parse(json), objectToOverwrite, objectToOverwrite.GetType(), false, null, 0);
    }

    static JsonElement Parse(string json)
    {
        try
        {
            using var doc = JsonDocument.Parse(json, s_Options);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            return doc.RootElement.Clone();
        }
        catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
    }

    // ---- reading ----
    /// <summary>Resolves a JSON value given to an engine-object slot (the prefab loader's paths); null: leave as is.</summary>
    internal delegate bool Resolver(JsonElement value, Type type, out object result);

    /// <summary>Sets the object's serialized fields from a JSON object; `fill`: missing strings/arrays/lists/classes become ""/empty/new.</summary>
    internal static object ReadObject(JsonElement e, object target, Type t, bool fill, Resolver resolve, int depth)
    {
        foreach (var f in Serialization.Fields(t))
        {
            if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(f.Name, out var v))
                f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target), resolve, depth + 1));
            else if (fill && f.GetValue(target) == null)
                f.SetValue(target, Default(f.FieldType, depth + 1));
        }
        if (target is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        return target;
    }

    /// <summary>What Unity's serializer gives a field it has no value for: "", empty arrays/lists, new classes; null for objects.</summary>
    internal static object Default(Type t, int depth)
    {
        if (t == typeof(string)) return "";
        if (t.IsValueType || Serialization.IsObject(t) || depth > 10) return t.IsValueType ? Activator.CreateInstance(t) : null;
        var e = Serialization.ElementType(t);
        if (e != null) return t.IsArray ? Array.CreateInstance(e, 0) : Activator.CreateInstance(t);
        return ReadObject(default, RuntimeHelpers.GetUninitializedObject(t), t, true, null, depth);
    }

    internal static object ReadValue(JsonElement v, Type t, object existing, Resolver resolve, int depth)
    {
        if (Serialization.IsObject(t))
            return resolve != null && resolve(v, t, out var res) ? res : existing;
        if (t == typeof(string))
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText();
        if (t == typeof(bool))
            return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
        // Enum names given as JSON strings are accepted here, case-insensitively, and an unknown
        // name makes Enum.Parse throw; Unity's JsonUtility reads enums as numbers only.
        if (t.IsEnum)
            return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, (long)Number(v));
        if (t == typeof(char))
            return v.ValueKind == JsonValueKind.String ? (v.GetString() + "\0")[0] : (char)Number(v);
        if (t.IsPrimitive)
            return t == typeof(float) || t == typeof(double) ? Convert.ChangeType(Number(v), t) : Convert.ChangeType(Math.Truncate(Number(v)), t);
        var et = Serialization.ElementType(t);
        if (et != null)
        {
            if (v.ValueKind != JsonValueKind.Array) return existing ?? Default(t, depth);
            var items = v.EnumerateArray().Select(x => ReadValue(x, et, et.IsValueType ? Activator.CreateInstance(et) : null, resolve, depth + 1)).ToList();
            IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Count; i++) { if (t.IsArray) list[i] = items[i]; else list.Add(items[i]); }
            return list;
        }
        if (v.ValueKind != JsonValueKind.Object) return existing;
        bool fresh = existing == null;
        return ReadObject(v, existing ?? RuntimeHelpers.GetUninitializedObject(t), t, fresh, resolve, depth);
    }

    static double Number(JsonElement v) => v.ValueKind switch
    {
        JsonValueKind.Number => v.GetDouble(),
        JsonValueKind.String => double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0,
        JsonValueKind.True => 1,
        _ => 0,
    };

    // ---- writing ----
    static void WriteObject(StringBuilder sb, object obj, Type t, int depth)
    {
        if (obj is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
        sb.Append('{');
        foreach (var f in Serialization.Fields(t))
        {
            if (sb[^1] != '{') sb.Append(',');
            Quote(sb, f.Name);
            sb.Append(':');
            WriteValue(sb, f.GetValue(obj), f.FieldType, depth + 1);
        }
        sb.Append('}');
    }

    static void WriteValue(StringBuilder sb, object v, Type t, int depth)
    {
        var inv = CultureInfo.InvariantCulture;
        if (t == typeof(string)) Quote(sb, (string)v ?? "");
        else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
        else if (t.IsEnum) sb.Append(Convert.ToInt64(v, inv).ToString(inv));
        else if (t == typeof(char)) sb.Append((int)(char)v);
        else if (t == typeof(float) || t == typeof(double))
        {
            string s = ((IFormattable)v).ToString("R", inv);
            sb.Append(s).Append(s.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? ".0" : "");
        }
        else if (t.IsPrimitive) sb.Append(Convert.ToString(v, inv));
        else if (Serialization.IsObject(t)) sb.Append("{\"instanceID\":").Append(Object.IsNull((Object)v) ? 0 : ((Object)v).GetInstanceID()).Append('}');
        else if (Serialization.ElementType(t) is Type et)
        {
            sb.Append('[');
            foreach (var x in (IList)v ?? Array.Empty<object>())
            {
                if (sb[^1] != '[') sb.Append(',');
                WriteValue(sb, x, et, depth + 1);
            }
            sb.Append(']');
        }
        else if (depth > 10) sb.Append("{}");
        else WriteObject(sb, v ?? Default(t, depth), t, depth);
    }

    static void Quote(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            if (c == '"' || c == '\\') sb.Append('\\').Append(c);
            else if (c == '\n') sb.Append("\\n");
            else if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
            else sb.Append(c);
        }
        sb.Append('"');
    }
}
