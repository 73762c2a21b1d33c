namespace Autodesk.FCC.Abstractions;

/// <summary>
/// Args for DocumentSaving.
/// </summary>
public interface IDocumentSavingEventArgs
{
    /// <summary>
    /// The document being saved.
    /// </summary>
    IDocument Document { get; }
}
