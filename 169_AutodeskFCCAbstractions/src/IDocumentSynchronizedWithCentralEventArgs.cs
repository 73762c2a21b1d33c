namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Args for DocumentSynchronizedWithCentral.
    /// </summary>
    public interface IDocumentSynchronizedWithCentralEventArgs
    {
        /// <summary>
        /// The local document being synchronized with central.
        /// </summary>
        IDocument Document { get; }
    }
}
