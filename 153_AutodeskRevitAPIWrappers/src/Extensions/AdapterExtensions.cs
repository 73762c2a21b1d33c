using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.API.Wrappers.Extensions;

/// <summary>
/// Contains extension methods for <see cref="IRevitAdapter"/>.
/// </summary>
public static class AdapterExtensions
{
    /// <summary>
    /// Converts an enumerable of type <typeparamref name="TAdapter"/> to an enumerable of revit objects
    /// </summary>
    /// <typeparam name="TAdapter">An implementation of <see cref="IRevitAdapter"/></typeparam>
    /// <typeparam name="TRevit">The type of revit object to get from the adapter</typeparam>
    public static ICollection<TRevit> ToRevit<TAdapter, TRevit>(this IEnumerable<TAdapter> collection)
        where TAdapter : IRevitAdapter where TRevit : class
    {
        // Each adapter is unwrapped with the same TRevit type. The result is copied into a new
        // list, so later changes to the source are not reflected, and an empty input gives an
        // empty list.
        return collection.Select(x => x.ToRevit<TRevit>()).ToList();
    }
}
