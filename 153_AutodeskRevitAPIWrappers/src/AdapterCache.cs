using System.Collections.Concurrent;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers;

/// <summary>
///     Provides caching of Revit adapter instances by their underlying Revit objects.
/// </summary>
/// <typeparam name="TRevit">The underlying Revit object type.</typeparam>
/// <typeparam name="TRevitAdapter">The Revit adapter type.</typeparam>
public class AdapterCache<TRevit, TRevitAdapter>
{
    /// <summary>
    /// Keyed by the Revit object itself, so lookups use that type's equality. Two objects that
    /// compare equal share one adapter.
    /// </summary>
    private readonly ConcurrentDictionary<TRevit, TRevitAdapter> _cache;
    private readonly Func<TRevit, TRevitAdapter> _factory;

    /// <summary>
    ///     Initializes a new instance of the AdapterCache class.
    /// </summary>
    /// <param name="factory">Factory function to create adapter instances.</param>
    public AdapterCache(Func<TRevit, TRevitAdapter> factory)
    {
        _cache = new ConcurrentDictionary<TRevit, TRevitAdapter>();
        _factory = factory;
    }

    /// <summary>
    ///     Gets or creates an adapter for the specified Revit object.
    /// </summary>
    /// <param name="revit">The Revit object.</param>
    /// <returns>The adapter instance.</returns>
    public TRevitAdapter GetOrAdd(TRevit revit)
    {
        // Concurrent calls for the same key may run the factory more than once. Only one result is
        // stored, and every caller gets that stored adapter.
        return _cache.GetOrAdd(revit, _ => _factory(revit));
    }

    /// <summary>
    ///     Removes an adapter from the cache.
    /// </summary>
    /// <param name="revit">The Revit object.</param>
    /// <returns>True if the adapter was removed; false otherwise.</returns>
    public bool Remove(TRevit revit)
    {
        // Returns false when no adapter was cached for the object.
        return _cache.Remove(revit, out _);
    }
}
