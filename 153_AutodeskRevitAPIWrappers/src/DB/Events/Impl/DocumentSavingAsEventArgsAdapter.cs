using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Events.Impl;

/// <inheritdoc cref="IDocumentSavingAsEventArgs" />
[ExcludeFromCodeCoverage]
public class DocumentSavingAsEventArgsAdapter(IDocument document) : IDocumentSavingAsEventArgs
{
    /// <inheritdoc />
    public IDocument Document { get; } = document;
}
