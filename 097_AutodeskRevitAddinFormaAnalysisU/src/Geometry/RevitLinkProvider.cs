/*
 * Lists a host document's link instances as abstractions, optionally only those that point at a
 * scenario model. GetLinks unwraps the abstract document to the native one, collects the link
 * instances and, when asked, keeps only those whose link type's RevitLink external resource
 * reference carries a scenario model id. The adapter gives callers each instance's total transform
 * and link document, wrapped again.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// The host's link instances of a document; scenario links are those whose link type refers to a
/// scenario model through its external resource reference.
/// </summary>
internal sealed class RevitLinkProvider : ILinkProvider
{
    /// <summary>
    /// Only the presence of this key in the reference information matters; its value is never read.
    /// </summary>
    private const string ScenarioModelIdKey = "ScenarioModelId";

    public IList<ILinkInstance> GetLinks(IDocument document, bool onlyScenarioLinks)
    {
        Document nativeDocument = (document as DocumentAdapter)?.NativeDocument;
        // A document that is not a DocumentAdapter, or whose native document is null or no longer
        // valid, gives an empty list.
        if (nativeDocument == null || !nativeDocument.IsValidObject)
        {
            return [];
        }

        // With onlyScenarioLinks false the filter short-circuits and no link type is looked up.
        return [.. new FilteredElementCollector(nativeDocument)
            .OfClass(typeof(RevitLinkInstance))
            .Cast<RevitLinkInstance>()
            .Where(link => !onlyScenarioLinks || IsScenarioLink(nativeDocument.GetElement(link.GetTypeId()) as RevitLinkType))
            .Select(link => (ILinkInstance)new RevitLinkInstanceAdapter(link))];
    }

    private static bool IsScenarioLink(RevitLinkType linkType)
    {
        if (linkType == null
            || !linkType.RefersToExternalResourceReference(ExternalResourceTypes.BuiltInExternalResourceTypes.RevitLink))
        {
            return false;
        }

        IDictionary<string, string> info = linkType
            .GetExternalResourceReference(ExternalResourceTypes.BuiltInExternalResourceTypes.RevitLink)
            .GetReferenceInformation();
        // Null reference information counts as not a scenario link.
        return info != null && info.ContainsKey(ScenarioModelIdKey);
    }
}

/// <summary>
/// A host link instance seen through the link abstraction.
/// </summary>
internal sealed class RevitLinkInstanceAdapter(RevitLinkInstance instance) : ElementAdapter(instance), ILinkInstance
{
    public RevitLinkInstance NativeLinkInstance { get; } = instance;

    public ITransform GetTransform() => new TransformAdapter(NativeLinkInstance.GetTotalTransform());

    public IDocument GetLinkDocument()
    {
        Document linkDocument = NativeLinkInstance.GetLinkDocument();
        // When the host gives no link document, null is returned instead of an adapter around
        // null.
        return linkDocument == null ? null : new DocumentAdapter(linkDocument);
    }
}
