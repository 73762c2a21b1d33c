// Stands in for the vendor HTTP framework's reflection-client placeholder formatter (Autodesk.Http.Reflection).
using System.Collections.Generic;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// Formats a placeholder's value: one path segment, or the values of one query item (an
    /// empty set leaves the item out). The client inserts the results as given.
    /// </summary>
    public interface IReflectedUriFormatProvider
    {
        string FormatPathVariable(object value);

        HashSet<string> FormatQueryVariable(object value);
    }
}
