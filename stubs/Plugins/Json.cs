// Stand-in for the Boomlagoon.JSON library: a JSON value model with a parser (Parse gives null
// on text that is not a JSON object) and a writer whose text Parse reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Boomlagoon.JSON
{
    public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

    public class JSONValue
    {
        public JSONValue(JSONValueType type) { Type = type; }
        public JSONValue(string str) { Type = JSONValueType.String; Str = str; }
        public JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
        public JSONValue(bool boolean) { Type = JSONValueType.Boolean; Boolean = boolean; }
        public JSONValue(JSONObject obj) { Type = obj == null ? JSONValueType.Null : JSONValueType.Object; Obj = obj; }
        public JSONValue(JSONArray array) { Type = array == null ? JSONValueType.Null : JSONValueType.Array; Array = array; }

        public JSONValueType Type { get; private set; }
        public string Str { get; set; }
        public double Number { get; set; }
        public bool Boolean { get; set; }
        public JSONObject Obj { get; set; }
        public JSONArray Array { get; set; }

        public static implicit operator JSONValue(string str) { return new JSONValue(str); }
        public static implicit operator JSONValue(double number) { return new JSONValue(number); }
        public static implicit operator JSONValue(JSONObject obj) { return new JSONValue(obj); }
        public static implicit operator JSONValue(JSONArray array) { return new JSONValue(array); }

        public override string ToString()
        {
            switch (Type)
            {
                case JSONValueType.String: return Quote(Str);
                case JSONValueType.Number: return Number.ToString("R", CultureInfo.InvariantCulture);
                case JSONValueType.Boolean: return Boolean ? "true" : "false";
                case JSONValueType.Object: return Obj.ToString();
                case JSONValueType.Array: return Array.ToString();
                default: return "null";
            }
        }

        internal static string Quote(string s)
        {
            if (s == null) return "null";
            StringBuilder sb = new StringBuilder("\"");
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
                        if (c < 0x20 || c > 0x7e) sb.AppendFormat("\\u{0:x4}", (int)c);
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        private readonly List<JSONValue> values_ = new List<JSONValue>();

        public JSONValue this[int index]
        {
            get { return values_[index]; }
            set { values_[index] = value; }
        }

        public int Length { get { return values_.Count; } }

        public void Add(JSONValue value) { values_.Add(value); }

        public IEnumerator<JSONValue> GetEnumerator() { return values_.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return values_.GetEnumerator(); }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (JSONValue v in values_) parts.Add(v == null ? "null" : v.ToString());
            return "[" + string.Join(",", parts) + "]";
        }
    }

    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        private readonly List<KeyValuePair<string, JSONValue>> values_ = new List<KeyValuePair<string, JSONValue>>();

        public JSONValue this[string key]
        {
            get { return GetValue(key); }
            set { Add(key, value); }
        }

        public bool ContainsKey(string key) { return values_.Exists(p => p.Key == key); }

        /// <summary>Null when there is no such key.</summary>
        public JSONValue GetValue(string key)
        {
            return values_.Find(p => p.Key == key).Value;
        }

        /// <summary>
        /// A missing key gives null here, unlike Boomlagoon.JSON, whose GetString logs an error and
        /// gives an empty string.
        /// </summary>
        public string GetString(string key) { return GetValue(key)?.Str; }
        public JSONObject GetObject(string key) { return GetValue(key)?.Obj; }
        public JSONArray GetArray(string key) { return GetValue(key)?.Array; }

        /// <summary>Adds the key, or replaces its value.</summary>
        public void Add(string key, JSONValue value)
        {
            int index = values_.FindIndex(p => p.Key == key);
            KeyValuePair<string, JSONValue> pair = new KeyValuePair<string, JSONValue>(key, value ?? new JSONValue(JSONValueType.Null));
            if (index >= 0) values_[index] = pair;
            else values_.Add(pair);
        }

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() { return values_.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return values_.GetEnumerator(); }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, JSONValue> p in values_) parts.Add(JSONValue.Quote(p.Key) + ":" + p.Value);
            return "{" + string.Join(",", parts) + "}";
        }

        /// <summary>Null when the text is not one JSON object.</summary>
        public static JSONObject Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            try
            {
                Reader reader = new Reader(text);
                JSONValue value = reader.ReadValue();
                reader.SkipSpace();
                return reader.AtEnd && value.Type == JSONValueType.Object ? value.Obj : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private sealed class Reader
        {
            private readonly string text_;
            private int pos_;

            public Reader(string text) { text_ = text; }

            public bool AtEnd { get { return pos_ >= text_.Length; } }

            public void SkipSpace()
            {
                while (!AtEnd && char.IsWhiteSpace(text_[pos_])) pos_++;
            }

            private char Next()
            {
                if (AtEnd) throw new FormatException("unexpected end");
                return text_[pos_++];
            }

            private void Expect(string word)
            {
                if (string.CompareOrdinal(text_, pos_, word, 0, word.Length) != 0) throw new FormatException("expected " + word);
                pos_ += word.Length;
            }

            public JSONValue ReadValue()
            {
                SkipSpace();
                if (AtEnd) throw new FormatException("no value");
                char c = text_[pos_];
                switch (c)
                {
                    case '{': return ReadObject();
                    case '[': return ReadArray();
                    case '"': return new JSONValue(ReadString());
                    case 't': Expect("true"); return new JSONValue(true);
                    case 'f': Expect("false"); return new JSONValue(false);
                    case 'n': Expect("null"); return new JSONValue(JSONValueType.Null);
                    default: return ReadNumber();
                }
            }

            private JSONValue ReadObject()
            {
                JSONObject obj = new JSONObject();
                pos_++;
                SkipSpace();
                if (!AtEnd && text_[pos_] == '}')
                {
                    pos_++;
                    return obj;
                }
                while (true)
                {
                    SkipSpace();
                    if (Next() != '"') throw new FormatException("key expected");
                    pos_--;
                    string key = ReadString();
                    SkipSpace();
                    if (Next() != ':') throw new FormatException(": expected");
                    obj.Add(key, ReadValue());
                    SkipSpace();
                    char c = Next();
                    if (c == '}') return obj;
                    if (c != ',') throw new FormatException(", expected");
                }
            }

            private JSONValue ReadArray()
            {
                JSONArray array = new JSONArray();
                pos_++;
                SkipSpace();
                if (!AtEnd && text_[pos_] == ']')
                {
                    pos_++;
                    return array;
                }
                while (true)
                {
                    array.Add(ReadValue());
                    SkipSpace();
                    char c = Next();
                    if (c == ']') return array;
                    if (c != ',') throw new FormatException(", expected");
                }
            }

            private string ReadString()
            {
                pos_++;
                StringBuilder sb = new StringBuilder();
                while (true)
                {
                    char c = Next();
                    if (c == '"') return sb.ToString();
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    char e = Next();
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            if (pos_ + 4 > text_.Length) throw new FormatException("bad escape");
                            sb.Append((char)int.Parse(text_.Substring(pos_, 4), NumberStyles.HexNumber));
                            pos_ += 4;
                            break;
                        default: sb.Append(e); break;
                    }
                }
            }

            private JSONValue ReadNumber()
            {
                int start = pos_;
                while (!AtEnd && "+-0123456789.eE".IndexOf(text_[pos_]) >= 0) pos_++;
                double number;
                if (!double.TryParse(text_.Substring(start, pos_ - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    throw new FormatException("bad number");
                }
                return new JSONValue(number);
            }
        }
    }
}
