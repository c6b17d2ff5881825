// Stand-in for Easy Save 2 (ES2, ES2Data): a small working save store, one JSON file per ES2 file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

// Saves and loads tagged values. An identifier is "file?tag=t&encrypt=...&password=...": the file is taken
// relative to Application.persistentDataPath; options other than tag are accepted and ignored (no encryption).
// A file holds one JSON object, tag -> { "type": "int"|"long"|"float"|"double"|"bool"|"string", "value": ... };
// an identifier without a tag uses the empty tag "".
public static class ES2
{
    // Task continuations may call in from other threads.
    internal static readonly object Gate = new object();

    public static void Save<T>(T data, string identifier)
    {
        lock (Gate)
        {
            var id = ES2Identifier.Parse(identifier);
            var read = ES2File.Read(id.Path);
            var values = read == null ? new Dictionary<string, object>() : new Dictionary<string, object>(read);
            values[id.Tag] = data;
            ES2File.Write(id.Path, values);
        }
    }

    // Throws FileNotFoundException for a missing file and KeyNotFoundException for a missing tag.
    public static T Load<T>(string identifier)
    {
        lock (Gate)
        {
            var id = ES2Identifier.Parse(identifier);
            var values = ES2File.Read(id.Path);
            if (values == null) throw new FileNotFoundException("ES2: file does not exist: " + id.Path, id.Path);
            object value;
            if (!values.TryGetValue(id.Tag, out value)) throw new KeyNotFoundException("ES2: tag '" + id.Tag + "' not found in " + id.Path);
            return ES2Convert.To<T>(value);
        }
    }

    // Every tag of a file. A file that does not exist yet gives an empty ES2Data (nothing saved so far).
    public static ES2Data LoadAll(string identifier)
    {
        lock (Gate)
        {
            var id = ES2Identifier.Parse(identifier);
            var data = new ES2Data();
            var values = ES2File.Read(id.Path);
            if (values != null)
                foreach (var pair in values) data.loadedData[pair.Key] = pair.Value;
            return data;
        }
    }

    // With a tag: whether the file exists and holds that tag. Without: whether the file exists.
    public static bool Exists(string identifier)
    {
        lock (Gate)
        {
            var id = ES2Identifier.Parse(identifier);
            if (!id.HasTag) return File.Exists(id.Path);
            var values = ES2File.Read(id.Path);
            return values != null && values.ContainsKey(id.Tag);
        }
    }

    // With a tag: removes that tag from the file. Without: deletes the whole file. Missing ones are ignored.
    public static void Delete(string identifier)
    {
        lock (Gate)
        {
            var id = ES2Identifier.Parse(identifier);
            if (!id.HasTag)
            {
                if (File.Exists(id.Path)) File.Delete(id.Path);
                return;
            }
            var read = ES2File.Read(id.Path);
            if (read == null || !read.ContainsKey(id.Tag)) return;
            var values = new Dictionary<string, object>(read);
            values.Remove(id.Tag);
            ES2File.Write(id.Path, values);
        }
    }
}

// The tags of one file loaded at once (ES2.LoadAll). Add sets a tag (replacing an existing one).
public class ES2Data
{
    public Dictionary<string, object> loadedData = new Dictionary<string, object>();

    public bool TagExists(string tag) { return tag != null && loadedData.ContainsKey(tag); }

    // Throws KeyNotFoundException for a missing tag. A stored value is converted to T when it is not one
    // already (e.g. Load<string> of an int gives its text, Load<int> of "12" gives 12).
    public T Load<T>(string tag)
    {
        object value;
        if (tag == null || !loadedData.TryGetValue(tag, out value)) throw new KeyNotFoundException("ES2Data: tag '" + tag + "' not found");
        return ES2Convert.To<T>(value);
    }

    public void Add(string tag, object value) { loadedData[tag] = value; }
}

internal struct ES2Identifier
{
    public string Path;
    public string Tag;
    public bool HasTag;

    public static ES2Identifier Parse(string identifier)
    {
        if (string.IsNullOrEmpty(identifier)) throw new ArgumentException("ES2: empty identifier");
        string file = identifier, query = null;
        int q = identifier.IndexOf('?');
        if (q >= 0) { file = identifier.Substring(0, q); query = identifier.Substring(q + 1); }
        var id = new ES2Identifier { Tag = "" };
        if (query != null)
            foreach (string part in query.Split('&'))
            {
                int eq = part.IndexOf('=');
                string key = eq >= 0 ? part.Substring(0, eq) : part;
                if (key.Trim().ToLowerInvariant() == "tag") { id.Tag = eq >= 0 ? part.Substring(eq + 1) : ""; id.HasTag = true; }
            }
        id.Path = System.IO.Path.IsPathRooted(file) ? file : System.IO.Path.Combine(UnityEngine.Application.persistentDataPath ?? "", file);
        return id;
    }
}

internal static class ES2File
{
    // The last text read or written per file with its parsed values, used again while the file holds
    // exactly that text (saving a whole ES2Data tag by tag would otherwise parse the file once per tag).
    sealed class Cached { public string Text; public Dictionary<string, object> Values; }
    static readonly Dictionary<string, Cached> cache = new Dictionary<string, Cached>();
    static readonly JsonSerializerOptions Indented = new JsonSerializerOptions { WriteIndented = true };

    // null when the file does not exist. The result is shared with the cache: change a copy.
    public static Dictionary<string, object> Read(string path)
    {
        if (!File.Exists(path)) { cache.Remove(path); return null; }
        string text = File.ReadAllText(path, Encoding.UTF8);
        Cached c;
        if (cache.TryGetValue(path, out c) && c.Text == text) return c.Values;
        var values = Parse(path, text);
        cache[path] = new Cached { Text = text, Values = values };
        return values;
    }

    static Dictionary<string, object> Parse(string path, string text)
    {
        var values = new Dictionary<string, object>();
        if (string.IsNullOrWhiteSpace(text)) return values;
        var root = JsonNode.Parse(text) as JsonObject;
        if (root == null) throw new InvalidDataException("ES2: not an ES2 file: " + path);
        foreach (var pair in root)
        {
            var entry = pair.Value as JsonObject;
            if (entry == null) throw new InvalidDataException("ES2: bad entry '" + pair.Key + "' in " + path);
            string type = (string)entry["type"];
            JsonNode v = entry["value"];
            object value;
            switch (type)
            {
                case "int": value = (int)v; break;
                case "long": value = (long)v; break;
                case "float": value = (float)v; break;
                case "double": value = (double)v; break;
                case "bool": value = (bool)v; break;
                case "string": value = v == null ? null : (string)v; break;
                default: throw new InvalidDataException("ES2: unknown type '" + type + "' in " + path);
            }
            values[pair.Key] = value;
        }
        return values;
    }

    public static void Write(string path, Dictionary<string, object> values)
    {
        var root = new JsonObject();
        foreach (var pair in values)
        {
            object v = pair.Value;
            string type;
            JsonNode node;
            switch (v)
            {
                case null: type = "string"; node = null; break;
                case int i: type = "int"; node = JsonValue.Create(i); break;
                case long l: type = "long"; node = JsonValue.Create(l); break;
                case float f: type = "float"; node = JsonValue.Create(f); break;
                case double d: type = "double"; node = JsonValue.Create(d); break;
                case bool b: type = "bool"; node = JsonValue.Create(b); break;
                case string s: type = "string"; node = JsonValue.Create(s); break;
                default: throw new NotSupportedException("ES2 stand-in: cannot save a " + v.GetType().FullName + " (tag '" + pair.Key + "')");
            }
            root[pair.Key] = new JsonObject { ["type"] = type, ["value"] = node };
        }
        string dir = System.IO.Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        string text = root.ToJsonString(Indented);
        File.WriteAllText(path, text, Encoding.UTF8);
        cache[path] = new Cached { Text = text, Values = values };
    }
}

internal static class ES2Convert
{
    public static T To<T>(object value)
    {
        if (value is T same) return same;
        if (value == null) return default(T);
        var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        if (target == typeof(string)) return (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture);
        return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
    }
}
