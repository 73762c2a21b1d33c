using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Events.Impl;

/// <inheritdoc cref="IDocumentSynchronizingWithCentralEventArgs" />
[ExcludeFromCodeCoverage]
public class DocumentSynchronizingWithCentralEventArgsAdapter(IDocument document) : IDocumentSynchronizingWithCentralEventArgs
{
    /// <inheritdoc />
    public IDocument Document { get; } = document;
}
