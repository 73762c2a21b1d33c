using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <summary>
/// Adapter for a link instance; it can open the linked model's document.
/// </summary>
[ExcludeFromCodeCoverage]
public class RevitLinkInstanceAdapter(RevitLinkInstance instance) : ElementAdapterBase<RevitLinkInstance>(instance), IRevitLinkInstance
{
    public IDocument GetLinkDocument()
    {
        // The host document is wrapped without a null check, so a missing link document is passed
        // on unchanged.
        var document = Instance.GetLinkDocument();

        return new DocumentAdapter(document);
    }
}
