namespace Autodesk.FCC.Abstractions;

/// <summary>
/// Args for DocumentSaved.
/// </summary>
public interface IDocumentSavedEventArgs
{
    /// <summary>
    /// The document being saved.
    /// </summary>
    IDocument Document { get; }
}
