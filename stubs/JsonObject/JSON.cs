// Stands in for the JsonObject library's JSON class: one JSON object with a parser and a writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace JsonObject
{
    /// <summary>
    /// A JSON object. Parsed values are: JSON (objects), List&lt;object&gt; (arrays), string, bool,
    /// null, int (integers that fit), long (larger integers) and double (everything else).
    /// The To* readers never throw for a missing key: ToJSON gives an empty object, ToArray an empty
    /// array, ToString an empty string, the number readers 0 and ToBoolean false.
    /// </summary>
    public class JSON
    {
        private Dictionary<string, object> _fields = new Dictionary<string, object>();

        public JSON()
        {
        }

        /// <summary>Parses the text, which must hold one JSON object (null or blank gives an empty one).</summary>
        public JSON(string text)
        {
            serialized = text;
        }

        public Dictionary<string, object> fields
        {
            get { return _fields ?? (_fields = new Dictionary<string, object>()); }
            set { _fields = value; }
        }

        /// <summary>Gets the raw value (null when the key is missing) or sets it.</summary>
        public object this[string key]
        {
            get
            {
                object value;
                return key != null && fields.TryGetValue(key, out value) ? value : null;
            }
            set { fields[key] = value; }
        }

        /// <summary>Get: the object written as compact JSON text. Set: replaces the fields with the parsed text.</summary>
        public string serialized
        {
            get
            {
                var sb = new StringBuilder();
                JsonText.Write(sb, this);
                return sb.ToString();
            }
            set { _fields = JsonText.ParseObject(value).fields; }
        }

        public override string ToString()
        {
            return serialized;
        }

        public string ToString(string key)
        {
            object value;
            if (key == null || !fields.TryGetValue(key, out value))
                return string.Empty;
            return JsonText.AsString(value);
        }

        public int ToInt(string key)
        {
            return JsonText.AsInt(this[key]);
        }

        public long ToLong(string key)
        {
            return JsonText.AsLong(this[key]);
        }

        public float ToFloat(string key)
        {
            return (float)JsonText.AsDouble(this[key]);
        }

        public bool ToBoolean(string key)
        {
            return JsonText.AsBool(this[key]);
        }

        /// <summary>The nested object; an empty one when the key is missing or holds no object.</summary>
        public JSON ToJSON(string key)
        {
            return JsonText.AsJson(this[key]) ?? new JSON();
        }

        /// <summary>The array's elements converted to T; an empty array when the key is missing or holds no array.</summary>
        public T[] ToArray<T>(string key)
        {
            var value = this[key];
            if (value == null || value is string || value is JSON || value is IDictionary || !(value is IEnumerable))
                return new T[0];
            var result = new List<T>();
            foreach (var item in (IEnumerable)value)
                result.Add((T)JsonText.ConvertTo(item, typeof(T)));
            return result.ToArray();
        }
    }

    /// <summary>Reading and writing JSON text, and the value conversions the readers use.</summary>
    internal static class JsonText
    {
        private static readonly JsonDocumentOptions Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
            MaxDepth = 512
        };

        public static JSON ParseObject(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return new JSON();
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(text, Options);
            }
            catch (JsonException e)
            {
                throw new FormatException("JSON: cannot parse text: " + e.Message, e);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new FormatException("JSON: the text is not a JSON object");
                return (JSON)FromElement(doc.RootElement);
            }
        }

        private static object FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var json = new JSON();
                    foreach (var p in e.EnumerateObject())
                        json.fields[p.Name] = FromElement(p.Value);
                    return json;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray())
                        list.Add(FromElement(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    int i;
                    if (e.TryGetInt32(out i)) return i;
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        // ---- writing ----

        public static void Write(StringBuilder sb, object value)
        {
            if (value == null)
            {
                sb.Append("null");
                return;
            }
            var json = value as JSON;
            if (json != null)
            {
                WriteObject(sb, json.fields);
                return;
            }
            var s = value as string;
            if (s != null)
            {
                WriteString(sb, s);
                return;
            }
            if (value is bool)
            {
                sb.Append((bool)value ? "true" : "false");
                return;
            }
            if (value is Enum || value is char || value is Guid || value is TimeSpan)
            {
                WriteString(sb, value.ToString());
                return;
            }
            if (value is DateTime)
            {
                WriteString(sb, ((DateTime)value).ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture));
                return;
            }
            if (value is DateTimeOffset)
            {
                WriteString(sb, ((DateTimeOffset)value).ToString("o", CultureInfo.InvariantCulture));
                return;
            }
            if (value is float || value is double)
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsNaN(d) || double.IsInfinity(d))
                    sb.Append("null");
                else if (value is float)
                    sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
                else
                    sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
                return;
            }
            if (value is int || value is long || value is short || value is byte || value is sbyte
                || value is uint || value is ulong || value is ushort || value is decimal)
            {
                sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
                return;
            }
            var dict = value as IDictionary;
            if (dict != null)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in dict)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    WriteString(sb, KeyText(entry.Key));
                    sb.Append(':');
                    Write(sb, entry.Value);
                }
                sb.Append('}');
                return;
            }
            var seq = value as IEnumerable;
            if (seq != null)
            {
                sb.Append('[');
                bool first = true;
                foreach (var item in seq)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, item);
                }
                sb.Append(']');
                return;
            }
            WriteString(sb, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        private static void WriteObject(StringBuilder sb, Dictionary<string, object> fields)
        {
            sb.Append('{');
            bool first = true;
            foreach (var pair in fields)
            {
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, pair.Key ?? string.Empty);
                sb.Append(':');
                Write(sb, pair.Value);
            }
            sb.Append('}');
        }

        private static string KeyText(object key)
        {
            if (key == null) return string.Empty;
            var formattable = key as IFormattable;
            if (formattable != null && !(key is Enum)) return formattable.ToString(null, CultureInfo.InvariantCulture);
            return key.ToString();
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20 || c == '\u2028' || c == '\u2029')
                            sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else
                            sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading values ----

        public static string AsString(object value)
        {
            if (value == null) return null;
            var s = value as string;
            if (s != null) return s;
            if (value is bool) return (bool)value ? "true" : "false";
            if (value is JSON || value is IEnumerable)
            {
                var sb = new StringBuilder();
                Write(sb, value);
                return sb.ToString();
            }
            if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static double AsDouble(object value)
        {
            if (value == null) return 0;
            if (value is bool) return (bool)value ? 1 : 0;
            var s = value as string;
            if (s != null)
            {
                double d;
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
            if (value is IConvertible && !(value is DateTime))
            {
                try { return Convert.ToDouble(value, CultureInfo.InvariantCulture); }
                catch (Exception) { return 0; }
            }
            return 0;
        }

        public static long AsLong(object value)
        {
            if (value is long) return (long)value;
            if (value is int) return (int)value;
            var s = value as string;
            if (s != null)
            {
                long l;
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
            }
            double d = AsDouble(value);
            if (d >= long.MaxValue) return long.MaxValue;
            if (d <= long.MinValue) return long.MinValue;
            return (long)d;
        }

        public static int AsInt(object value)
        {
            if (value is int) return (int)value;
            long l = AsLong(value);
            if (l > int.MaxValue) return int.MaxValue;
            if (l < int.MinValue) return int.MinValue;
            return (int)l;
        }

        public static bool AsBool(object value)
        {
            if (value == null) return false;
            if (value is bool) return (bool)value;
            var s = value as string;
            if (s != null)
            {
                s = s.Trim();
                return string.Equals(s, "true", StringComparison.OrdinalIgnoreCase) || s == "1";
            }
            return AsDouble(value) != 0;
        }

        public static JSON AsJson(object value)
        {
            var json = value as JSON;
            if (json != null) return json;
            var dict = value as Dictionary<string, object>;
            if (dict != null) return new JSON { fields = dict };
            var s = value as string;
            if (s != null && s.TrimStart().StartsWith("{", StringComparison.Ordinal))
            {
                try { return ParseObject(s); }
                catch (FormatException) { return null; }
            }
            return null;
        }

        public static object ConvertTo(object value, Type type)
        {
            if (type == typeof(object)) return value;
            if (type == typeof(JSON)) return AsJson(value);
            if (type == typeof(string)) return AsString(value);
            if (type == typeof(int)) return AsInt(value);
            if (type == typeof(long)) return AsLong(value);
            if (type == typeof(float)) return (float)AsDouble(value);
            if (type == typeof(double)) return AsDouble(value);
            if (type == typeof(bool)) return AsBool(value);
            if (type.IsEnum)
            {
                var s = value as string;
                if (s != null) return Enum.Parse(type, s, true);
                return Enum.ToObject(type, AsLong(value));
            }
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
