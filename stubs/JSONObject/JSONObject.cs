// Stand-in for JSONObject (the JSON helper class the game saves and loads with): a JSON tree with real parsing and printing.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public delegate void FieldNotFound(string name);

    public Type type = Type.NULL;
    public List<JSONObject> list;   // values of an array or an object
    public List<string> keys;       // names of an object's fields, parallel to list
    public string str;
    public double n;
    public bool useInt;             // the number is whole and is kept (and printed) as i
    public long i;
    public bool b;

    public float f { get { return (float)n; } }
    /// <summary>
    /// A value with no list counts as 0 here, whereas JSONObject's Count gives -1.
    /// </summary>
    public int Count { get { return list == null ? 0 : list.Count; } }

    /// <summary>
    /// An index past the end throws here, whereas JSONObject's indexer returns null.
    /// </summary>
    public JSONObject this[int index] { get { return list[index]; } }
    public JSONObject this[string name] { get { return GetField(name); } }

    public JSONObject() { }

    // maxDepth, storeExcessLevels and strict are accepted for the callers; the whole text is always parsed.
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        if (string.IsNullOrWhiteSpace(str)) return;
        try
        {
            int pos = 0;
            JSONObject parsed = Parser.Value(str, ref pos);
            Parser.SkipSpace(str, ref pos);
            if (pos < str.Length) throw new System.FormatException("text after the end at " + pos);
            CopyFrom(parsed);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogWarning("JSONObject: could not parse the text (" + e.Message + ")");
            CopyFrom(new JSONObject());
        }
    }

    void CopyFrom(JSONObject o)
    {
        type = o.type; list = o.list; keys = o.keys; str = o.str; n = o.n; useInt = o.useInt; i = o.i; b = o.b;
    }

    static JSONObject Number(double v) { return new JSONObject { type = Type.NUMBER, n = v, i = (long)v }; }
    static JSONObject Number(long v) { return new JSONObject { type = Type.NUMBER, n = v, i = v, useInt = true }; }

    // Add makes this an array (a null object becomes an empty array first).
    public void Add(JSONObject o)
    {
        // A null o is still added here, whereas JSONObject's Add does nothing for null.
        if (type != Type.ARRAY) { type = Type.ARRAY; list = new List<JSONObject>(); keys = null; }
        list.Add(o);
    }

    // AddField makes this an object (a null object becomes an empty object first); names may repeat, as in the original.
    public void AddField(string name, JSONObject o)
    {
        // A null o is added here, whereas JSONObject's AddField skips it. When an array becomes an
        // object, this stub drops the array's items, while JSONObject keeps them under the keys
        // "0", "1" and so on.
        if (type != Type.OBJECT) { type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>(); }
        keys.Add(name);
        list.Add(o);
    }

    public void AddField(string name, bool v) { AddField(name, new JSONObject { type = Type.BOOL, b = v }); }
    public void AddField(string name, float v) { AddField(name, Number(v)); }
    public void AddField(string name, int v) { AddField(name, Number((long)v)); }
    public void AddField(string name, long v) { AddField(name, Number(v)); }
    public void AddField(string name, string v)
    {
        AddField(name, v == null ? new JSONObject() : new JSONObject { type = Type.STRING, str = v });
    }

    public bool HasField(string name) { return type == Type.OBJECT && keys.IndexOf(name) >= 0; }

    // The first field with this name, or null when there is none.
    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT) return null;
        int k = keys.IndexOf(name);
        return k < 0 ? null : list[k];
    }

    JSONObject Field(string name, FieldNotFound fail)
    {
        JSONObject o = GetField(name);
        if (o == null && fail != null) fail(name);
        return o;
    }

    public void GetField(ref float field, string name, FieldNotFound fail = null)
    {
        JSONObject o = Field(name, fail);
        if (o != null) field = o.f;
    }

    public void GetField(ref int field, string name, FieldNotFound fail = null)
    {
        JSONObject o = Field(name, fail);
        if (o != null) field = (int)o.i;
    }

    public void GetField(ref long field, string name, FieldNotFound fail = null)
    {
        JSONObject o = Field(name, fail);
        if (o != null) field = o.i;
    }

    public void GetField(ref string field, string name, FieldNotFound fail = null)
    {
        JSONObject o = Field(name, fail);
        if (o != null) field = o.str;
    }

    public override string ToString() { return ToString(false); }

    public string ToString(bool pretty)
    {
        var sb = new StringBuilder();
        Print(this, sb, pretty, 0);
        return sb.ToString();
    }

    static void Print(JSONObject o, StringBuilder sb, bool pretty, int depth)
    {
        if (o == null) { sb.Append("null"); return; }
        switch (o.type)
        {
            case Type.STRING:
                if (o.str == null) sb.Append("null"); else Quote(o.str, sb);
                break;
            case Type.NUMBER:
                sb.Append(o.useInt ? o.i.ToString(CultureInfo.InvariantCulture) : NumberText(o.n));
                break;
            case Type.BOOL:
                sb.Append(o.b ? "true" : "false");
                break;
            case Type.OBJECT:
            case Type.ARRAY:
                bool isObject = o.type == Type.OBJECT;
                sb.Append(isObject ? '{' : '[');
                for (int k = 0; k < o.list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    if (pretty) { sb.Append('\n'); sb.Append('\t', depth + 1); }
                    if (isObject) { Quote(o.keys[k], sb); sb.Append(pretty ? ": " : ":"); }
                    Print(o.list[k], sb, pretty, depth + 1);
                }
                if (pretty && o.list.Count > 0) { sb.Append('\n'); sb.Append('\t', depth); }
                sb.Append(isObject ? '}' : ']');
                break;
            default:
                sb.Append("null");
                break;
        }
    }

    // A value that is exactly a float prints as the shortest text that reads back to that float.
    static string NumberText(double v)
    {
        float asFloat = (float)v;
        if ((double)asFloat == v) return asFloat.ToString("R", CultureInfo.InvariantCulture);
        return v.ToString("R", CultureInfo.InvariantCulture);
    }

    static void Quote(string s, StringBuilder sb)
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
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                default:
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }

    // A small recursive reader of JSON text; it also reads NaN, Infinity and -Infinity, which the printer writes for such floats.
    static class Parser
    {
        public static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }

        public static JSONObject Value(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length) throw new System.FormatException("unexpected end");
            char c = s[pos];
            if (c == '{') return Object(s, ref pos);
            if (c == '[') return Array(s, ref pos);
            if (c == '"') return new JSONObject { type = Type.STRING, str = String(s, ref pos) };
            return Word(s, ref pos);
        }

        static JSONObject Object(string s, ref int pos)
        {
            var o = new JSONObject { type = Type.OBJECT, list = new List<JSONObject>(), keys = new List<string>() };
            pos++;
            SkipSpace(s, ref pos);
            if (pos < s.Length && s[pos] == '}') { pos++; return o; }
            while (true)
            {
                SkipSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != '"') throw new System.FormatException("expected a field name at " + pos);
                string name = String(s, ref pos);
                SkipSpace(s, ref pos);
                Expect(s, ref pos, ':');
                o.keys.Add(name);
                o.list.Add(Value(s, ref pos));
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ',') { pos++; continue; }
                Expect(s, ref pos, '}');
                return o;
            }
        }

        static JSONObject Array(string s, ref int pos)
        {
            var o = new JSONObject { type = Type.ARRAY, list = new List<JSONObject>() };
            pos++;
            SkipSpace(s, ref pos);
            if (pos < s.Length && s[pos] == ']') { pos++; return o; }
            while (true)
            {
                o.list.Add(Value(s, ref pos));
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ',') { pos++; continue; }
                Expect(s, ref pos, ']');
                return o;
            }
        }

        static void Expect(string s, ref int pos, char c)
        {
            if (pos >= s.Length || s[pos] != c) throw new System.FormatException("expected '" + c + "' at " + pos);
            pos++;
        }

        static string String(string s, ref int pos)
        {
            var sb = new StringBuilder();
            pos++;
            while (true)
            {
                if (pos >= s.Length) throw new System.FormatException("unterminated string");
                char c = s[pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (pos >= s.Length) throw new System.FormatException("unterminated string");
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 > s.Length) throw new System.FormatException("short \\u escape");
                        sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        pos += 4;
                        break;
                    default: sb.Append(e); break;   // \" \\ \/
                }
            }
        }

        // true, false, null or a number.
        static JSONObject Word(string s, ref int pos)
        {
            int start = pos;
            while (pos < s.Length && s[pos] != ',' && s[pos] != '}' && s[pos] != ']' && !char.IsWhiteSpace(s[pos])) pos++;
            string w = s.Substring(start, pos - start);
            if (w == "true") return new JSONObject { type = Type.BOOL, b = true };
            if (w == "false") return new JSONObject { type = Type.BOOL, b = false };
            if (w == "null") return new JSONObject();
            long whole;
            if (w.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(w, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
                return Number(whole);
            double d;
            if (double.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return Number(d);
            throw new System.FormatException("unknown value '" + w + "' at " + start);
        }
    }
}
