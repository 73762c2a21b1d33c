using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Events.Impl;

/// <inheritdoc cref="IDocumentSavingEventArgs" />
[ExcludeFromCodeCoverage]
public class DocumentSavingEventArgsAdapter(IDocument document) : IDocumentSavingEventArgs
{
    /// <inheritdoc />
    public IDocument Document { get; } = document;
}
