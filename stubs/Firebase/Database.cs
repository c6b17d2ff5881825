// Stand-in for Firebase Realtime Database (the game's server data): one JSON tree addressed by path, in memory or in a file of a folder the host names; tasks complete at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text.Json.Nodes;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        static FirebaseDatabase instance = new FirebaseDatabase();
        public static FirebaseDatabase DefaultInstance { get { return instance; } }

        // An empty tree again, kept in memory.
        public static void StandInReset() { instance.root = null; instance.file = null; }

        // The tree is kept in database.json in the folder: read now, written on each change.
        public static void StandInFolder(string folder)
        {
            instance.file = Path.Combine(folder, "database.json");
            instance.root = File.Exists(instance.file) ? JsonNode.Parse(File.ReadAllText(instance.file)) : null;
        }

        internal JsonNode root;   // null = nothing stored
        string file;              // null = in memory

        internal void Store()
        {
            if (file != null) File.WriteAllText(file, root == null ? "null" : root.ToJsonString());
        }

        /// <summary>
        /// Path segments are not checked here; the real database rejects keys containing '.', '#',
        /// '$', '[' or ']'.
        /// </summary>
        public DatabaseReference GetReference(string path) { return new DatabaseReference(this, DatabasePath.Split(path)); }

        internal JsonNode Find(string[] path)
        {
            JsonNode node = root;
            foreach (string key in path)
            {
                node = DatabasePath.ChildOf(node, key);
                if (node == null) return null;
            }
            return node;
        }

        // value null (or an empty object/array) removes the node; emptied parents go with it, as on the real server.
        internal void Set(string[] path, JsonNode value)
        {
            if (value is JsonObject o && o.Count == 0) value = null;
            if (value is JsonArray a && a.Count == 0) value = null;
            if (path.Length == 0) { root = value; return; }
            if (value == null)
            {
                var chain = new List<JsonNode> { root };
                for (int i = 0; i < path.Length - 1; i++)
                {
                    var next = DatabasePath.ChildOf(chain[i], path[i]);
                    if (next == null) return;
                    chain.Add(next);
                }
                for (int i = path.Length - 1; i >= 0; i--)
                {
                    DatabasePath.RemoveChild(chain[i], path[i]);
                    bool emptied = (chain[i] is JsonObject po && po.Count == 0) || (chain[i] is JsonArray pa && pa.All(x => x == null));
                    if (!emptied) return;
                }
                root = null;
                return;
            }
            if (!(root is JsonObject)) root = new JsonObject();
            JsonObject parent = (JsonObject)root;
            for (int i = 0; i < path.Length - 1; i++)
            {
                var next = parent[path[i]] as JsonObject;
                if (next == null)
                {
                    next = DatabasePath.ToObject(parent[path[i]]);
                    parent[path[i]] = next;
                }
                parent = next;
            }
            parent[path[path.Length - 1]] = value;
        }
    }

    /// <summary>
    /// Only Key, Child, reading and setting exist here; the real reference also offers value
    /// listeners, Push, UpdateChildrenAsync, RemoveValueAsync and queries.
    /// </summary>
    public sealed class DatabaseReference
    {
        readonly FirebaseDatabase database;
        readonly string[] path;

        internal DatabaseReference(FirebaseDatabase database, string[] path) { this.database = database; this.path = path; }

        public string Key { get { return path.Length == 0 ? null : path[path.Length - 1]; } }
        public DatabaseReference Child(string pathString) { return new DatabaseReference(database, path.Concat(DatabasePath.Split(pathString)).ToArray()); }

        public Task<DataSnapshot> GetValueAsync()
        {
            JsonNode node = database.Find(path);
            return Task.FromResult(new DataSnapshot(Key, node == null ? null : node.DeepClone()));
        }

        // Takes null, strings, bools, numbers, dictionaries with string keys and lists.
        public Task SetValueAsync(object value)
        {
            try { database.Set(path, DatabasePath.ToNode(value)); database.Store(); return Task.CompletedTask; }
            catch (Exception e) { return Task.FromException(e); }
        }

        public override string ToString() { return "/" + string.Join("/", path); }
    }

    // A copy of the data at one place, taken when it was read.
    public sealed class DataSnapshot
    {
        readonly JsonNode node;
        internal DataSnapshot(string key, JsonNode node) { Key = key; this.node = node; }

        public string Key { get; private set; }
        public bool Exists { get { return node != null; } }
        // string, bool, long (whole numbers), double, Dictionary<string, object>, List<object>; null when nothing is there.
        public object Value { get { return DatabasePath.ToValue(node); } }
        public long ChildrenCount
        {
            get
            {
                if (node is JsonObject o) return o.Count;
                if (node is JsonArray a) return a.Count(x => x != null);
                return 0;
            }
        }
        public IEnumerable<DataSnapshot> Children
        {
            get
            {
                // Children come in the order their keys were stored, not sorted by key as the real
                // database returns them.
                if (node is JsonObject o) return o.Select(p => new DataSnapshot(p.Key, p.Value)).ToList();
                if (node is JsonArray a) return a.Select((v, i) => new DataSnapshot(i.ToString(CultureInfo.InvariantCulture), v)).Where(s => s.Exists).ToList();
                return new List<DataSnapshot>();
            }
        }

        public DataSnapshot Child(string path)
        {
            string[] keys = DatabasePath.Split(path);
            JsonNode n = node;
            foreach (string k in keys) { n = DatabasePath.ChildOf(n, k); if (n == null) break; }
            return new DataSnapshot(keys.Length == 0 ? Key : keys[keys.Length - 1], n);
        }

        public bool HasChild(string path) { return Child(path).Exists; }
        public string GetRawJsonValue() { return node == null ? null : node.ToJsonString(); }
        public override string ToString() { return "DataSnapshot { key = " + Key + ", value = " + GetRawJsonValue() + " }"; }
    }

    internal static class DatabasePath
    {
        public static string[] Split(string path) { return (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries); }

        public static JsonNode ChildOf(JsonNode node, string key)
        {
            if (node is JsonObject o) return o.TryGetPropertyValue(key, out var v) ? v : null;
            if (node is JsonArray a && int.TryParse(key, NumberStyles.None, CultureInfo.InvariantCulture, out int i) && i < a.Count) return a[i];
            return null;
        }

        public static void RemoveChild(JsonNode node, string key)
        {
            if (node is JsonObject o) o.Remove(key);
            else if (node is JsonArray a && int.TryParse(key, NumberStyles.None, CultureInfo.InvariantCulture, out int i) && i < a.Count) a[i] = null;
        }

        public static JsonObject ToObject(JsonNode node)
        {
            var o = new JsonObject();
            if (node is JsonArray a)
                for (int i = 0; i < a.Count; i++)
                    if (a[i] != null) o[i.ToString(CultureInfo.InvariantCulture)] = a[i].DeepClone();
            return o;
        }

        public static JsonNode ToNode(object value)
        {
            switch (value)
            {
                case null: return null;
                case JsonNode n: return n.DeepClone();
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case int i: return JsonValue.Create((long)i);
                case long l: return JsonValue.Create(l);
                case short sh: return JsonValue.Create((long)sh);
                case byte by: return JsonValue.Create((long)by);
                case uint ui: return JsonValue.Create((long)ui);
                case float f: return JsonValue.Create((double)f);
                case double d: return JsonValue.Create(d);
                case decimal m: return JsonValue.Create((double)m);
                case IDictionary dict:
                    {
                        var o = new JsonObject();
                        foreach (DictionaryEntry e in dict)
                        {
                            var child = ToNode(e.Value);
                            if (child != null) o[Convert.ToString(e.Key, CultureInfo.InvariantCulture)] = child;
                        }
                        return o;
                    }
                case IEnumerable list:
                    {
                        var a = new JsonArray();
                        foreach (object item in list) a.Add(ToNode(item));
                        return a;
                    }
                default: throw new NotSupportedException("Firebase Database stand-in: cannot store a " + value.GetType().FullName);
            }
        }

        public static object ToValue(JsonNode node)
        {
            switch (node)
            {
                case null: return null;
                case JsonObject o:
                    {
                        var d = new Dictionary<string, object>();
                        foreach (var p in o) if (p.Value != null) d[p.Key] = ToValue(p.Value);
                        return d;
                    }
                case JsonArray a: return a.Select(ToValue).ToList();
                default:
                    {
                        var v = node.AsValue();
                        if (v.TryGetValue(out string s)) return s;
                        if (v.TryGetValue(out bool b)) return b;
                        if (v.TryGetValue(out long l)) return l;
                        if (v.TryGetValue(out double d))
                        {
                            if (d == Math.Floor(d) && d >= long.MinValue && d <= long.MaxValue) return (long)d;
                            return d;
                        }
                        return node.ToJsonString();
                    }
            }
        }
    }
}
