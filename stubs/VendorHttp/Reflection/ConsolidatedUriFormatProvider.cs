// Stands in for the vendor HTTP framework's comma-joining reflection-client placeholder formatter (Autodesk.Http.Reflection).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// Sends a collection as one query value joined by ','; values are not escaped.
    /// </summary>
    public class ConsolidatedUriFormatProvider : IReflectedUriFormatProvider
    {
        public string FormatPathVariable(object value)
        {
            return ReflectedUriFormatProvider.FormatValue(value);
        }

        public HashSet<string> FormatQueryVariable(object value)
        {
            var values = ReflectedUriFormatProvider.Values(value).ToList();
            return values.Count == 0 ? new HashSet<string>() : new HashSet<string> { string.Join(",", values) };
        }
    }
}
