/*
 * Wires the host's geometry reader, link provider, collector factory and primary design option
 * lookup into one shared MeshCreatorCore, and converts between native types and the abstractions
 * at its two entry points. Envelope calls wrap the document and turn the outline's minimum corner
 * into a native point; terrain calls wrap the host design option ids and pass links and the
 * found-elements counter through. The core is built once, when the type is first used, and reused
 * by every call.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaAnalysisUI;

/// <summary>
/// The analysis meshes of a host document: <see cref="MeshCreatorCore"/> over the host's geometry, links,
/// collectors and primary design options.
/// </summary>
internal static class MeshCreator
{
    private static readonly MeshCreatorCore s_core = new MeshCreatorCore(
        new NativeGeometryAccessor(), new RevitLinkProvider(), new FilteredElementCollectorFactoryAdapter(), PrimaryDesignOptionIds);

    /// <summary>The building envelope's meshes and outline; <paramref name="min"/> is the outline's minimum corner.</summary>
    internal static (IList<IMesh> meshes, SimpleOutline outline) GetMeshesFromBuildingEnvelope(Document document, out XYZ min,
        bool useBlockingVolumeForFilter)
    {
        var (meshes, outline) = s_core.GetMeshesFromBuildingEnvelope(new DocumentAdapter(document), useBlockingVolumeForFilter);
        IXYZ minimum = outline?.MinimumPoint;
        // min falls back to the origin when the core returns no outline or no minimum point.
        min = minimum == null ? XYZ.Zero : new XYZ(minimum.X, minimum.Y, minimum.Z);
        return (meshes, outline);
    }

    internal static (IList<IMesh> meshes, SimpleOutline outline) GetMeshesForTerrain(Document document, ref int terrainElementsFound,
        bool considerOnlyScenarioLinks, ISet<ElementId> hostDesignOptionIds = null, IEnumerable<ILinkInstance> links = null)
    {
        // A null set stays null rather than becoming an empty set.
        ISet<IElementId> optionIds = hostDesignOptionIds == null
            ? null
            : new HashSet<IElementId>(hostDesignOptionIds.Select(id => (IElementId)new ElementIdAdapter(id)));
        return s_core.GetMeshesForTerrain(new DocumentAdapter(document), considerOnlyScenarioLinks, ref terrainElementsFound, optionIds, links);
    }

    /// <summary>
    /// A native document gives its primary design options' ids; any other document gives an empty
    /// list.
    /// </summary>
    private static IList<IElementId> PrimaryDesignOptionIds(IDocument document) =>
        document is DocumentAdapter adapter && adapter.NativeDocument != null
            ? [.. new FilteredElementCollector(adapter.NativeDocument).OfClass(typeof(DesignOption)).Cast<DesignOption>()
                .Where(option => option.IsPrimary).Select(option => (IElementId)new ElementIdAdapter(option.Id))]
            : [];

    private sealed class NativeGeometryAccessor : IGeometryAccessor
    {
        /// <summary>
        /// An element that is not an ElementAdapter gives no meshes; otherwise each native mesh of
        /// its geometry is wrapped.
        /// </summary>
        public IList<IMesh> GetMeshes(IElement element, bool isSteelElement) =>
            element is ElementAdapter adapter
                ? [.. RevitGeometryAccessor.GetNativeMeshesForElement(adapter.NativeElement).Select(mesh => (IMesh)new RevitMeshAdapter(mesh))]
                : [];
    }
}
