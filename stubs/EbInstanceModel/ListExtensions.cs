// Stands in for the STEP toolkit's aggregate writer: a list written as "(a,b,...)".
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace EbInstanceModel
{
    public static class ListExtensions
    {
        /// <summary>
        /// Writes an aggregate: records by reference ("#N"), values inline, select values through their own writer,
        /// nested lists in parentheses; a missing list is "$".
        /// </summary>
        public static void WriteToP21<T>(this IEnumerable<T> list, StreamWriter p21File)
        {
            WriteList(list, p21File);
        }

        private static void WriteList(IEnumerable list, StreamWriter p21File)
        {
            if (list == null)
            {
                p21File.Write("$");
                return;
            }
            p21File.Write("(");
            bool first = true;
            foreach (object item in list)
            {
                if (!first) p21File.Write(",");
                first = false;
                WriteItem(item, p21File);
            }
            p21File.Write(")");
        }

        internal static void WriteItem(object item, StreamWriter p21File)
        {
            if (item == null)
                p21File.Write("$");
            else if (item is P21Instance instance)
                p21File.Write("#" + instance.EIN);
            else if (item is P21Base value)
                value.WriteToP21(p21File);
            else if (item is string text)
                p21File.Write(STRING.Quote(text));
            else if (item is double d)
                p21File.Write(REAL.Format(d));
            else if (item is IEnumerable nested)
                WriteList(nested, p21File);
            else if (item.GetType().IsValueType && item.GetType().GetMethod("WriteToP21") != null)
                item.GetType().GetMethod("WriteToP21").Invoke(item, new object[] { p21File });
            else
                p21File.Write(System.Convert.ToString(item, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
