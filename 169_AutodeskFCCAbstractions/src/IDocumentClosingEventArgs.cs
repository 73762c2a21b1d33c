namespace Autodesk.FCC.Abstractions;

/// <summary>
/// Args for DocumentClosing.
/// </summary>
public interface IDocumentClosingEventArgs
{
    /// <summary>
    /// The document being closed.
    /// </summary>
    IDocument Document { get;}
}
