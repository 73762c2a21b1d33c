using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Events.Impl;

/// <inheritdoc cref="IDocumentSavedAsEventArgs" />
[ExcludeFromCodeCoverage]
public class DocumentSavedAsEventArgsAdapter(IDocument document) : IDocumentSavedAsEventArgs
{
    /// <inheritdoc />
    public IDocument Document { get; } = document;
}
