/*
 * Pretty-prints JSON in a single pass over its characters. It tracks whether the scan is inside a
 * string literal and whether the previous character was a backslash, so structural characters
 * inside strings are copied unchanged. Outside strings, commas and opening brackets start a new
 * indented line, closing brackets return to the outer level, and colons gain a trailing space.
 */
using System;
using System.Text;

namespace UserInterfaceUtility.Json
{
    public class SerializerUtils
    {
        // Convert a contiguous string of json to look good
        public static string FormatOutput(string jsonString, char indentChar = ' ', int indent = 2)
        {
            var outStr = new StringBuilder();
            // Ensures the character after a backslash, such as an escaped quote, never toggles
            // inQuotes.
            var escaping = false;               
            var inQuotes = false;
            // Current nesting depth; each new line is indented by depth times indent characters.
            var indexForIndent = 0;

            foreach (char ch in jsonString)
            {
                if (escaping)
                {
                    escaping = false;
                    outStr.Append(ch);
                }
                else if (ch == '\\')
                {
                    escaping = true;
                    outStr.Append(ch);
                }
                else if (ch == '\"')
                {
                    inQuotes = !inQuotes;
                    outStr.Append(ch);
                }
                else if (!inQuotes) // <newline> only exists outside of strings
                {
                    if (ch == ',')
                    {
                        outStr.Append(ch);
                        outStr.Append("\r\n");
                        outStr.Append(indentChar, indexForIndent * indent);
                    }
                    else if (ch == '[' || ch == '{')
                    {
                        outStr.Append(ch);
                        outStr.Append("\r\n");
                        // With the defaults, {"a":[1,2]} becomes the lines {, two spaces then "a":
                        // [, four spaces then 1, four spaces then 2, two spaces then ], and
                        // finally }.
                        outStr.Append(indentChar, ++indexForIndent * indent);
                    }
                    else if (ch == ']' || ch == '}')
                    {
                        outStr.Append("\r\n");
                        // An extra closing bracket drives the depth below zero, and
                        // StringBuilder.Append then throws ArgumentOutOfRangeException for the
                        // negative count.
                        outStr.Append(indentChar, --indexForIndent * indent);
                        outStr.Append(ch);
                    }
                    else if (ch == ':')
                    {
                        outStr.Append(ch);
                        outStr.Append(' ');
                    }
                    else
                    {
                        // Whitespace outside strings in the input is copied as is, so
                        // already-indented JSON keeps its own spacing in addition to the added
                        // line breaks.
                        outStr.Append(ch);
                    }
                }
                else
                {
                    outStr.Append(ch);
                }
            }
            return outStr.ToString();
        }

    }
}
