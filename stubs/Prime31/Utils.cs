// Stand-in for Prime31's helpers (Json.decodeObject, Utils.logObject): plain conversions and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;

namespace Prime31
{
    public static class Json
    {
        // Fills a new T from a Dictionary<string, object> (or a JSON object's text): each key sets the public field
        // or property of that name (exact name first, then ignoring case). Unknown keys are skipped.
        public static T decodeObject<T>(object jsonObject)
        {
            if (jsonObject == null) return default(T);
            if (jsonObject is T same) return same;
            IDictionary dict = jsonObject as IDictionary;
            if (dict == null && jsonObject is string text) dict = FromJson(JsonNode.Parse(text)) as IDictionary;
            if (dict == null) throw new ArgumentException("Json.decodeObject: not an object: " + jsonObject.GetType().FullName);
            var result = Activator.CreateInstance<T>();
            object boxed = result;
            foreach (DictionaryEntry entry in dict)
            {
                string key = Convert.ToString(entry.Key, CultureInfo.InvariantCulture);
                MemberInfo member = Find(typeof(T), key, BindingFlags.Public | BindingFlags.Instance)
                    ?? Find(typeof(T), key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (member is FieldInfo f) f.SetValue(boxed, ConvertTo(entry.Value, f.FieldType));
                else if (member is PropertyInfo p && p.CanWrite) p.SetValue(boxed, ConvertTo(entry.Value, p.PropertyType));
            }
            return (T)boxed;
        }

        static MemberInfo Find(Type type, string name, BindingFlags flags)
        {
            return (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags);
        }

        static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
            var target = Nullable.GetUnderlyingType(type) ?? type;
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        static object FromJson(JsonNode node)
        {
            switch (node)
            {
                case null: return null;
                case JsonObject o:
                    var d = new Dictionary<string, object>();
                    foreach (var p in o) d[p.Key] = FromJson(p.Value);
                    return d;
                case JsonArray a:
                    var l = new List<object>();
                    foreach (var v in a) l.Add(FromJson(v));
                    return l;
                default:
                    var jv = node.AsValue();
                    if (jv.TryGetValue(out string s)) return s;
                    if (jv.TryGetValue(out bool b)) return b;
                    if (jv.TryGetValue(out long n)) return n;
                    return (double)jv;
            }
        }
    }

    public static class Utils
    {
        // Logs the object in a readable form (dictionaries and lists written out).
        public static void logObject(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj);
            UnityEngine.Debug.Log(sb.ToString());
        }

        static void Write(StringBuilder sb, object obj)
        {
            switch (obj)
            {
                case null: sb.Append("null"); break;
                case string s: sb.Append(s); break;
                case IDictionary d:
                    sb.Append('{');
                    bool first = true;
                    foreach (DictionaryEntry e in d)
                    {
                        if (!first) sb.Append(", ");
                        first = false;
                        sb.Append(e.Key).Append(": ");
                        Write(sb, e.Value);
                    }
                    sb.Append('}');
                    break;
                case IEnumerable list:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (object item in list)
                    {
                        if (!firstItem) sb.Append(", ");
                        firstItem = false;
                        Write(sb, item);
                    }
                    sb.Append(']');
                    break;
                default: sb.Append(Convert.ToString(obj, CultureInfo.InvariantCulture)); break;
            }
        }
    }
}
