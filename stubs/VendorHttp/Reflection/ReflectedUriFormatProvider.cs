// Stands in for the vendor HTTP framework's default reflection-client placeholder formatter (Autodesk.Http.Reflection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// Escapes each value; a collection in the query gives the item once per element.
    /// </summary>
    public class ReflectedUriFormatProvider : IReflectedUriFormatProvider
    {
        public virtual string FormatPathVariable(object value)
        {
            return Uri.EscapeDataString(FormatValue(value));
        }

        public virtual HashSet<string> FormatQueryVariable(object value)
        {
            return new HashSet<string>(Values(value).Select(Uri.EscapeDataString));
        }

        internal static IEnumerable<string> Values(object value)
        {
            if (value == null)
                return Enumerable.Empty<string>();
            if (value is IEnumerable items && !(value is string))
                return items.Cast<object>().Where(v => v != null).Select(FormatValue);
            return new[] { FormatValue(value) };
        }

        internal static string FormatValue(object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case bool b:
                    return b ? "true" : "false";
                case DateTime d:
                    return d.ToString("o", CultureInfo.InvariantCulture);
                case IFormattable f:
                    return f.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }
    }
}
