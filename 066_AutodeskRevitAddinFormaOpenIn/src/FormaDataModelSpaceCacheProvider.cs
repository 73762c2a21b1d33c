using System;
using System.Collections.Concurrent;
using System.Threading;
using Autodesk.Revit.FCC.FormaData;

namespace Autodesk.Revit.Addin.FormaOpenIn;

/// <summary>
/// Thread-safe cache for shared location snapshots and model space transforms,
/// keyed by data source.
/// </summary>
internal sealed class FormaDataModelSpaceCacheProvider : IFormaDataModelSpaceCacheProvider
{
    /// <summary>
    /// Keys compare case-insensitively, so data sources differing only in letter case share one
    /// entry.
    /// </summary>
    private readonly ConcurrentDictionary<string, FormaModelSpaceSnapshot> _snapshots =
        new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<string, Autodesk.Revit.DB.Transform> _transforms =
        new(StringComparer.OrdinalIgnoreCase);

    public void SetSnapshot(string dataSource, FormaModelSpaceSnapshot snapshot)
    {
        // Null or empty keys are ignored because ConcurrentDictionary rejects a null key.
        if (string.IsNullOrEmpty(dataSource))
            return;

        // A null snapshot is stored as Empty, so a successful lookup never hands back null.
        _snapshots[dataSource] = snapshot ?? FormaModelSpaceSnapshot.Empty;
    }

    public bool TryGetSnapshot(string dataSource, out FormaModelSpaceSnapshot snapshot)
    {
        // Callers get Empty rather than null when the lookup fails or the key is empty.
        snapshot = FormaModelSpaceSnapshot.Empty;
        if (string.IsNullOrEmpty(dataSource))
            return false;

        return _snapshots.TryGetValue(dataSource, out snapshot);
    }

    public void SetTransform(string dataSource, Autodesk.Revit.DB.Transform transform)
    {
        // A null transform is dropped, so TryGetTransform returning true always yields a non-null
        // value.
        if (string.IsNullOrEmpty(dataSource) || transform == null)
            return;

        _transforms[dataSource] = transform;
    }

    public bool TryGetTransform(string dataSource, out Autodesk.Revit.DB.Transform transform)
    {
        transform = null;
        if (string.IsNullOrEmpty(dataSource))
            return false;

        return _transforms.TryGetValue(dataSource, out transform);
    }

    /// <summary>
    /// Clears cached data for <paramref name="dataSource"/>.
    /// The shared location snapshot is always removed.
    /// The model space transform is removed only when <paramref name="bOnlyRemoveSnapShot"/> is false.
    /// </summary>
    public void Clear(string dataSource, bool bOnlyRemoveSnapShot = false)
    {
        if (string.IsNullOrEmpty(dataSource))
            return;

        // Removing a missing key is a no-op, so clearing twice is harmless.
        _snapshots.TryRemove(dataSource, out _);
        if (!bOnlyRemoveSnapShot)
            _transforms.TryRemove(dataSource, out _);
    }
}
