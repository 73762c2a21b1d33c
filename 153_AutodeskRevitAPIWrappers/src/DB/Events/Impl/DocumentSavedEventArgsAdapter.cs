using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Events.Impl;

/// <inheritdoc cref="IDocumentSavedEventArgs" />
[ExcludeFromCodeCoverage]
public class DocumentSavedEventArgsAdapter(IDocument document) : IDocumentSavedEventArgs
{
    /// <inheritdoc />
    public IDocument Document { get; } = document;
}
