namespace Autodesk.FCC.Abstractions;

/// <summary>
/// Args for DocumentSavingAs.
/// </summary>
public interface IDocumentSavingAsEventArgs
{
    /// <summary>
    /// The document being saved as ahother name.
    /// </summary>
    IDocument Document { get; }
}
