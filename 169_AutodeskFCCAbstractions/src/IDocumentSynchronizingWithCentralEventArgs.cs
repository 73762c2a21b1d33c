namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Args for DocumentSynchronizingWithCentral.
    /// </summary>
    public interface IDocumentSynchronizingWithCentralEventArgs
    {
        /// <summary>
        /// The local document being synchronized with central.
        /// </summary>
        IDocument Document { get; }
    }
}
