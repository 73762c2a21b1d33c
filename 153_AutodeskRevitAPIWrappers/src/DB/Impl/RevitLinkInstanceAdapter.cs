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
        // A missing link document (for example when the link is unloaded) is returned as null.
        var document = Instance.GetLinkDocument();

        if (document is null)
        {
            return null!;
        }

        return new DocumentAdapter(document);
    }
}
