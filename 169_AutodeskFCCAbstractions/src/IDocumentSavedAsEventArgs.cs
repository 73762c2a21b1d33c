namespace Autodesk.FCC.Abstractions;

/// <summary>
/// Args for DocumentSavedAs.
/// </summary>
public interface IDocumentSavedAsEventArgs
{
    /// <summary>
    /// The document being saved as another name.
    /// </summary>
    IDocument Document { get; }
}
