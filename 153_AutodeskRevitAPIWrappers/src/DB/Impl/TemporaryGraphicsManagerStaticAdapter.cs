/*
 * Turns Revit's static per-document lookup into an instance call. The document is null-checked and
 * unwrapped, and the result is wrapped in a new adapter on every call.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class TemporaryGraphicsManagerStaticAdapter : ITemporaryGraphicsManagerStatic
{
    public ITemporaryGraphicsManager GetTemporaryGraphicsManager(IDocument document)
    {
        Check.IsNotNull(document);

        return new TemporaryGraphicsManagerAdapter(TemporaryGraphicsManager.GetTemporaryGraphicsManager(document.ToRevit<Document>()));
    }
}
