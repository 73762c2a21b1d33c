// Stands in for the host's add-in journal engine: JournalParser, splits journal lines of the form Name(arg,...).Name(arg,...) and quotes values.
using System.Collections.Generic;
using System.Text;

namespace AddInJournalEngine
{
    public static class JournalParser
    {
        /// <summary>Quotes a value so that dots, commas and parentheses in it survive parsing: "..." with \ before " and \.</summary>
        public static string Encode(string value) =>
            "\"" + (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";

        /// <summary>Splits a line at the dots outside parentheses and quotes: "A(x).B(y.z)" gives "A(x)" and "B(y.z)".</summary>
        public static IList<string> SplitWithDot(string line) => Split(line, '.', false);

        /// <summary>The name before the parameter list: "Select(a,1)" gives "Select"; null without a parameter list.</summary>
        public static string GetMethodName(string method)
        {
            int open = method?.IndexOf('(') ?? -1;
            return open < 0 ? null : method.Substring(0, open).Trim();
        }

        /// <summary>
        /// The parameters between the outer parentheses, split at the commas outside quotes and parentheses, trimmed,
        /// quoted ones decoded: "Select(a, \"b,c\")" gives "a" and "b,c"; "Close()" none; null without a closed parameter list.
        /// </summary>
        public static IList<string> GetMethodParameters(string method)
        {
            int open = method?.IndexOf('(') ?? -1;
            int close = method?.LastIndexOf(')') ?? -1;
            if (open < 0 || close < open)
                return null;
            string inner = method.Substring(open + 1, close - open - 1);
            return inner.Trim().Length == 0 ? new List<string>() : Split(inner, ',', true);
        }

        private static List<string> Split(string text, char separator, bool decode)
        {
            var parts = new List<string>();
            if (text == null)
                return parts;
            var part = new StringBuilder();
            int depth = 0;
            bool quoted = false, wasQuoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '\\' && i + 1 < text.Length)
                    {
                        if (!decode) part.Append(c);
                        part.Append(text[++i]);
                        continue;
                    }
                    if (c == '"')
                    {
                        quoted = false;
                        if (decode) continue;
                    }
                    part.Append(c);
                    continue;
                }
                if (c == '"')
                {
                    quoted = wasQuoted = true;
                    if (!decode) part.Append(c);
                    continue;
                }
                if (c == '(') depth++;
                else if (c == ')') depth--;
                if (c == separator && depth == 0)
                {
                    parts.Add(Finish(part, decode, wasQuoted));
                    part.Clear();
                    wasQuoted = false;
                    continue;
                }
                part.Append(c);
            }
            parts.Add(Finish(part, decode, wasQuoted));
            return parts;
        }

        // A quoted parameter keeps its spaces; others are trimmed.
        private static string Finish(StringBuilder part, bool decode, bool wasQuoted) =>
            decode && wasQuoted ? part.ToString() : part.ToString().Trim();
    }
}
