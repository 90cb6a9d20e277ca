// Stand-in for Unity's UnityEngine.JsonUtility: JSON of the serialized fields (public and [SerializeField], no properties)
// of a class and its [Serializable] classes/structs, lists and arrays; enums as numbers; UnityEngine.Object fields as
// {"instanceID":N}, read back from {"instanceID":N} or, for assets, {"name":"X"} (Engine.RegisterAsset / placeholders).
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj, obj.GetType(), prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            if (typeof(MonoBehaviour).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            // Unity's FromJson refuses ScriptableObject types as well; this stub creates one with
            // ScriptableObject.CreateInstance and fills it, where Unity needs FromJsonOverwrite on
            // an existing instance.
            object obj = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : SerializedFields.New(type);
            return Overwrite(json, obj);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrWhiteSpace(json)) return;
            Overwrite(json, objectToOverwrite);
        }

        static object Overwrite(string json, object obj)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            using (doc) ReadFields(doc.RootElement, obj, obj.GetType(), 0);
            return obj;
        }

        // ---- writing ----

        static void WriteObject(StringBuilder sb, object obj, Type type, bool pretty, int indent)
        {
            FieldInfo[] fields = SerializedFields.Of(type);
            if (obj == null) obj = SerializedFields.New(type);
            sb.Append('{');
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0) sb.Append(',');
                NewLine(sb, pretty, indent + 1);
                WriteString(sb, fields[i].Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, fields[i].GetValue(obj), fields[i].FieldType, pretty, indent + 1);
            }
            if (fields.Length > 0) NewLine(sb, pretty, indent);
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t, bool pretty, int indent)
        {
            if (t == typeof(string)) WriteString(sb, (string)v ?? "");
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            else if (t == typeof(float)) sb.Append(Number((float)v));
            else if (t == typeof(double)) sb.Append(Number((double)v));
            else if (t == typeof(char)) sb.Append((int)(char)v);
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (typeof(Object).IsAssignableFrom(t))
                sb.Append("{\"instanceID\":").Append(v is Object o && o ? o.GetInstanceID() : 0).Append('}');
            else if (t.IsArray || SerializedFields.IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = v as IList;
                sb.Append('[');
                for (int i = 0; list != null && i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    NewLine(sb, pretty, indent + 1);
                    WriteValue(sb, list[i], e, pretty, indent + 1);
                }
                if (list != null && list.Count > 0) NewLine(sb, pretty, indent);
                sb.Append(']');
            }
            else if (indent > MaxDepth) sb.Append("{}");
            else WriteObject(sb, v, t, pretty, indent);
        }

        static string Number(double d) => double.IsFinite(d) ? d.ToString("R", CultureInfo.InvariantCulture) : "0";
        static string Number(float f) => float.IsFinite(f) ? f.ToString("R", CultureInfo.InvariantCulture) : "0";

        static void NewLine(StringBuilder sb, bool pretty, int indent)
        {
            if (pretty) sb.Append('\n').Append(' ', indent * 4);
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading (missing keys keep the field's value, unknown keys are ignored; as after Unity's deserialization,
        // no string, list, array or [Serializable] object is left null) ----

        static readonly JsonElement s_empty = JsonDocument.Parse("{}").RootElement;

        static void ReadFields(JsonElement json, object target, Type type, int depth)
        {
            if (json.ValueKind != JsonValueKind.Object) json = s_empty;
            foreach (FieldInfo f in SerializedFields.Of(type))
            {
                object current = f.GetValue(target);
                if (json.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(target, ReadValue(v, f.FieldType, current, depth));
                else if (current == null && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(target, ReadValue(s_empty, f.FieldType, null, depth));
            }
        }

        static object ReadValue(JsonElement v, Type t, object current, int depth)
        {
            if (t == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? v.GetRawText() : "";
            if (t == typeof(bool))
                return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (t.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.String) return Enum.Parse(t, v.GetString(), true);
                return Enum.ToObject(t, v.ValueKind == JsonValueKind.Number ? (v.TryGetInt64(out long l) ? l : (long)v.GetDouble()) : 0L);
            }
            if (t.IsPrimitive)
            {
                if (v.ValueKind == JsonValueKind.Number)
                {
                    if (t == typeof(float)) return (float)v.GetDouble();
                    if (t == typeof(double)) return v.GetDouble();
                    return Convert.ChangeType(v.TryGetInt64(out long l) ? l : (long)v.GetDouble(), t, CultureInfo.InvariantCulture);
                }
                if (v.ValueKind == JsonValueKind.String) return Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture);
                return current;
            }
            if (typeof(Object).IsAssignableFrom(t)) return ReadReference(v, t);
            if (t.IsArray || SerializedFields.IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList items = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(e));
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in v.EnumerateArray()) items.Add(ReadValue(item, e, null, depth + 1));
                if (!t.IsArray) return items;
                Array arr = Array.CreateInstance(e, items.Count);
                items.CopyTo(arr, 0);
                return arr;
            }
            if (depth >= MaxDepth) return current;
            object obj = current ?? SerializedFields.New(t);
            ReadFields(v, obj, t, depth + 1);
            return obj;
        }

        static Object ReadReference(JsonElement v, Type t)
        {
            if (v.ValueKind != JsonValueKind.Object) return null;
            if (v.TryGetProperty("instanceID", out JsonElement id) && id.ValueKind == JsonValueKind.Number)
            {
                Object o = Object.FindById(id.GetInt32());
                return t.IsInstanceOfType(o) ? o : null;
            }
            // Unity resolves a reference only from instanceID; lookup by asset name is this stub's
            // own.
            if (v.TryGetProperty("name", out JsonElement n) && n.ValueKind == JsonValueKind.String)
                return AssetTable.Find(t, n.GetString());
            return null;
        }
    }
}
