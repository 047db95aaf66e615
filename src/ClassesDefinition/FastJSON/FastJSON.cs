/*
 * Supports JSON handling: DatasetSchema carries a dataset's name and info list, and Formatter
 * re-indents compact JSON text so it is easier to read.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Selriro.Common.ClassesDefinition.FastJSON
{
    // it is about the dataset schema when serializing a dataset -- we need it to deserialize back into a dataset
    public sealed class DatasetSchema
    {
        public List<string> Info;
        public string Name;
    }

    internal static class Formatter
    {
        /// <summary>
        /// Public and writable, so changing it affects every later PrettyPrint call.
        /// </summary>
        public static string Indent = "   ";

        public static void AppendIndent(StringBuilder sb, int count)
        {
            for (; count > 0; count--) sb.Append(Indent);
        }

        /// <summary>
        /// Rebuilds the text one character at a time while tracking nesting depth. Opening brackets
        /// start a deeper indented line, closing brackets start a shallower one before they are
        /// written, commas break the line, colons become " : ", and whitespace outside strings is
        /// dropped; for example, {"a":1} becomes three lines: {, then "a" : 1 indented once, then
        /// }.
        /// </summary>
        public static string PrettyPrint(string input)
        {
            StringBuilder sb = new StringBuilder();
            int depth = 0;
            int Length = input.Length;
            char[] c = input.ToCharArray();
            for (int i = 0; i < Length; ++i)
            {
                char ch = c[i];
                // A quoted string is copied as it stands, and a backslash also copies the next
                // character, so \" cannot end the string. The closing quote is then appended by
                // the switch default; an unterminated string reads past the array and throws
                // IndexOutOfRangeException.
                if (ch == '\"')
                {
                    bool strclosed = false;
                    while (!strclosed)
                    {
                        sb.Append(ch);
                        ch = c[++i];
                        if (ch == '\\')
                        {
                            sb.Append(ch);
                            ch = c[++i];
                        }
                        else if (ch == '\"')
                            strclosed = true;
                    }
                }
                switch (ch)
                {
                    case '{':
                    case '[':
                        sb.Append(ch);
                        sb.AppendLine();
                        AppendIndent(sb, ++depth);
                        break;
                    case '}':
                    case ']':
                        sb.AppendLine();
                        AppendIndent(sb, --depth);
                        sb.Append(ch);
                        break;
                    case ',':
                        sb.Append(ch);
                        sb.AppendLine();
                        AppendIndent(sb, depth);
                        break;
                    case ':':
                        sb.Append(" : ");
                        break;
                    default:
                        if (Char.IsWhiteSpace(ch) == false)
                            sb.Append(ch);
                        break;
                }
            }
            return sb.ToString();
        }

    }

}
