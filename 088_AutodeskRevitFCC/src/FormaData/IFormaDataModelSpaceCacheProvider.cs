using Autodesk.Revit.DB;

namespace Autodesk.Revit.FCC.FormaData;

/// <summary>
/// Holds the latest extracted model space for sketch selection
/// and other consumers. Keyed by data source (e.g. Revit).
/// </summary>
public interface IFormaDataModelSpaceCacheProvider
{
    /// <summary>
    /// Stores or replaces the snapshot for <paramref name="dataSource"/>.
    /// </summary>
    /// <param name="dataSource">Data source id, e.g. Revit.</param>
    /// <param name="snapshot">Immutable extraction result.</param>
    void SetSnapshot(string dataSource, FormaModelSpaceSnapshot snapshot);

    /// <summary>
    /// Tries to read the current snapshot for a data source.
    /// </summary>
    /// <param name="dataSource">Data source id.</param>
    /// <param name="snapshot">Snapshot when the method returns <see cref="bool"/> true.</param>
    /// <returns>True if a snapshot entry exists for the data source; inspect <paramref name="snapshot"/> for non-null content.</returns>
    bool TryGetSnapshot(string dataSource, out FormaModelSpaceSnapshot snapshot);

    /// <summary>
    /// Stores the export transform for alignment (authoring frame to Revit model space).
    /// </summary>
    /// <param name="dataSource">Data source id.</param>
    /// <param name="transform">Transform from the client export pass.</param>
    void SetTransform(string dataSource, Transform transform);

    /// <summary>
    /// Tries to read the cached export transform for a data source.
    /// </summary>
    /// <param name="dataSource">Data source id.</param>
    /// <param name="transform">Transform when the method returns <see cref="bool"/> true.</param>
    /// <returns>True when a transform was returned; false when no matching state exists.</returns>
    bool TryGetTransform(string dataSource, out Transform transform);

    /// <summary>
    /// Removes cached state for a data source.
    /// </summary>
    /// <param name="dataSource">Data source id.</param>
    /// <param name="bOnlyRemoveSnapShot">If true, remove the snapshot only. If false or omitted, remove all cached state for this source.</param>
    void Clear(string dataSource, bool bOnlyRemoveSnapShot = false);
}
