using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Events.Impl;

/// <inheritdoc cref="IDocumentOpenedEventArgs" />
[ExcludeFromCodeCoverage]
public class DocumentOpenedEventArgsAdapter(IDocument document) : IDocumentOpenedEventArgs
{
    /// <inheritdoc />
    public IDocument Document { get; } = document;
}
