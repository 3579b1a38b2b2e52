// Stand-in for the MiniJSON copy shipped with AnyThinkAds: serializes dictionaries, lists,
// strings, numbers, bools and null to JSON text.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace AnyThinkAds.ThirdParty.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        private static void Write(StringBuilder sb, object value)
        {
            if (value == null)
            {
                sb.Append("null");
            }
            else if (value is bool)
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                string sep = "{";
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    sb.Append(sep);
                    WriteString(sb, entry.Key.ToString());
                    sb.Append(':');
                    Write(sb, entry.Value);
                    sep = ",";
                }
                sb.Append(sep == "{" ? "{}" : "}");
            }
            else if (value is IEnumerable && !(value is string))
            {
                string sep = "[";
                foreach (object item in (IEnumerable)value)
                {
                    sb.Append(sep);
                    Write(sb, item);
                    sep = ",";
                }
                sb.Append(sep == "[" ? "[]" : "]");
            }
            else if ((value.GetType().IsPrimitive && !(value is char)) || value is decimal)
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                WriteString(sb, value.ToString());
            }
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
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
