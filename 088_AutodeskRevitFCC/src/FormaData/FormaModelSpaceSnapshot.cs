using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.FCC.FormaConnected;

namespace Autodesk.Revit.FCC.FormaData;

/// <summary>
/// Immutable snapshot of extracted, in-memory model space for sketch-based selection and other clients.
/// </summary>
public sealed class FormaModelSpaceSnapshot
{
    /// <summary>
    /// Extracted meshes in local model space.
    /// </summary>
    public IReadOnlyList<MeshData> Meshes { get; }

    /// <summary>
    /// Parcels in local model space.
    /// </summary>
    public IReadOnlyList<Parcel> Parcels { get; }

    /// <summary>
    /// Creates a snapshot that shares list references; caller should not mutate afterward.
    /// </summary>
    /// <param name="meshes">Snapshot of meshes; stored as a shared list reference.</param>
    /// <param name="parcels">Snapshot of parcels; stored as a shared list reference.</param>
    public FormaModelSpaceSnapshot(IReadOnlyList<MeshData> meshes, IReadOnlyList<Parcel> parcels)
    {
        // Null inputs become empty lists so Count and IsEmpty never throw.
        Meshes = meshes ?? new List<MeshData>();
        Parcels = parcels ?? new List<Parcel>();
    }

    /// <summary>
    /// True when there are no meshes and no parcels.
    /// </summary>
    public bool IsEmpty => Meshes.Count == 0 && Parcels.Count == 0;

    /// <summary>
    /// Shared empty snapshot instance.
    /// </summary>
    public static FormaModelSpaceSnapshot Empty { get; } = new FormaModelSpaceSnapshot(
        Array.Empty<MeshData>(),
        Array.Empty<Parcel>());
}
