// Stand-in for SimpleJSON's JSON parser (outside package): JSON text to JSONArray, JSONClass and JSONData nodes.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            return ParseValue(aJSON, ref i);
        }

        private static JSONNode ParseValue(string s, ref int i)
        {
            char c = Next(s, ref i);
            if (c == '[')
            {
                JSONArray array = new JSONArray();
                if (Peek(s, ref i) == ']')
                {
                    i++;
                    return array;
                }
                do
                    array.Add(null, ParseValue(s, ref i));
                while (Separator(s, ref i, ']'));
                return array;
            }
            if (c == '{')
            {
                JSONClass obj = new JSONClass();
                if (Peek(s, ref i) == '}')
                {
                    i++;
                    return obj;
                }
                do
                {
                    if (Next(s, ref i) != '"')
                        throw Bad(s, i - 1);
                    string key = ParseString(s, ref i);
                    if (Next(s, ref i) != ':')
                        throw Bad(s, i - 1);
                    obj.Add(key, ParseValue(s, ref i));
                }
                while (Separator(s, ref i, '}'));
                return obj;
            }
            if (c == '"')
                return new JSONData(ParseString(s, ref i));
            int start = --i;
            while (i < s.Length && ",:]}[{\" \t\r\n".IndexOf(s[i]) < 0)
                i++;
            string word = s.Substring(start, i - start);
            double number;
            if (word == "null")
                return new JSONData(null, false);
            if (word == "true" || word == "false" || double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return new JSONData(word, false);
            // This stub throws a FormatException for a bare word other than null, true, false or a
            // number; SimpleJSON's own parser keeps unquoted text as a string value.
            throw Bad(s, start);
        }

        // i is just past the opening quote; leaves i past the closing one.
        private static string ParseString(string s, ref int i)
        {
            StringBuilder sb = new StringBuilder();
            for (char c = s[i++]; c != '"'; c = s[i++])
            {
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                char e = s[i++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
                    default: sb.Append(e); break;
                }
            }
            return sb.ToString();
        }

        private static bool Separator(string s, ref int i, char close)
        {
            char c = Next(s, ref i);
            if (c == ',')
                return true;
            if (c == close)
                return false;
            throw Bad(s, i - 1);
        }

        private static char Peek(string s, ref int i)
        {
            char c = Next(s, ref i);
            i--;
            return c;
        }

        private static char Next(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
                i++;
            if (i >= s.Length)
                throw new FormatException("JSON: unexpected end of text");
            return s[i++];
        }

        private static Exception Bad(string s, int at)
        {
            return new FormatException("JSON: unexpected '" + s[at] + "' at " + at);
        }
    }
}
