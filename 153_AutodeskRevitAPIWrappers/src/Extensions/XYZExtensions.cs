using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.Extensions;

/// <summary>
/// Contains extension methods for XYZ objects.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public static class XYZExtensions
{
    /// <summary>
    /// Converts a list of revit XYZ objects to interface IXYZ.
    /// </summary>
    /// <param name="xyzList">The elements.</param>
    /// <returns>A IList.</returns>
    public static IList<IXYZ> ToAdapter(this IEnumerable<XYZ> xyzList)
    {
        // Every native point gets a fresh adapter. The list is built immediately, so the source is
        // enumerated exactly once.
        return xyzList.Select(x => new XYZAdapter(x)).Cast<IXYZ>().ToList();
    }
}
