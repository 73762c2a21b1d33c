using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Events.Impl;

/// <inheritdoc cref="IDocumentClosingEventArgs" />
[ExcludeFromCodeCoverage]
public class DocumentClosingEventArgsAdapter(IDocument document) : IDocumentClosingEventArgs
{
    /// <inheritdoc />
    public IDocument Document { get; } = document;
}
