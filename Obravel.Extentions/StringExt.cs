/*
 * Writes nested dictionaries and collections into one StringBuilder as indented debug text. The
 * public entry point takes a byte-keyed dictionary and an optional prefix. Each value is then
 * dispatched by type: dictionaries and non-string enumerables recurse, and anything else is
 * appended through its ToString. Depth grows by DepthValue at each nesting level and sets the
 * number of leading spaces.
 */
namespace Obravel.Extentions
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    public static class StringExt
    {
        /// <summary>
        /// Number of spaces added for each nesting level.
        /// </summary>
        const int DepthValue = 4;
        private static void ToDebugString(this object obj, StringBuilder sb, int depth)
        {
            var dic = obj as IDictionary;
            if (dic != null)
            {
                ToDebugString(dic, sb, depth);
                return;
            }
            var objEnumerable = obj as IEnumerable;
            // Strings are enumerable, but they are excluded so they print whole rather than
            // character by character.
            if (objEnumerable != null && !(obj is string))
            {
                ToDebugString(objEnumerable, sb, depth);
                return;
            }
            sb.Append(obj);
        }

        private static void ToDebugString(this IDictionary dictionary, StringBuilder sb, int depth = 0)
        {
            sb.Append("{");
            sb.AppendLine();

            var newDepth = IncreaseDepth(depth);
            var space = new string(' ', newDepth);
            foreach (DictionaryEntry item in dictionary)
            {
                if (item.Key is byte)
                {
                    sb.AppendFormat("{2}{{{0}|{1} = ", item.Key, (byte)item.Key, space);
                }
                else
                {
                    sb.AppendFormat("{1}{{{0} = ", item.Key, space);
                }

                // Values are written at newDepth, so a dictionary inside another one indents its
                // entries 4 more spaces than its parent.
                ToDebugString(item.Value, sb, newDepth);
                sb.Append("}");
                sb.AppendLine();
            }

            // The closing brace is indented at the child depth, the same as the entries.
            sb.AppendFormat("{0}}}", space);
            sb.AppendLine();
        }

        public static string ToDebugString(this Dictionary<byte, object> dictionary, string prefix = "")
        {
            var sb = new StringBuilder(prefix);
            // Starts at depth 0, so top-level entries are indented 4 spaces.
            ToDebugString(dictionary, sb);
            return sb.ToString();
        }

        private static void ToDebugString(this IEnumerable objects, StringBuilder sb, int depth)
        {
            var space = new string(' ', depth);
            sb.Append("{");
            foreach (var item in objects)
            {
                // Items go on one line, each followed by a space. For example, a list of a and b
                // renders as "{a b " and then the closing brace.
                ToDebugString(item, sb, depth + DepthValue);
                sb.Append(" ");
            }

            sb.AppendFormat("{0}}}", space);
            sb.AppendLine();
        }

        private static int IncreaseDepth(int depth)
        {
            return depth + DepthValue;
        }
    }
}
