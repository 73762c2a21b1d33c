using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Events.Impl;

/// <inheritdoc cref="IDocumentSynchronizedWithCentralEventArgs" />
[ExcludeFromCodeCoverage]
public class DocumentSynchronizedWithCentralEventArgsAdapter(IDocument document) : IDocumentSynchronizedWithCentralEventArgs
{
    /// <inheritdoc />
    public IDocument Document { get; } = document;
}
