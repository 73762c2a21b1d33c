namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Args for DocumentOpened.
    /// </summary>
    public interface IDocumentOpenedEventArgs
    {
        /// <summary>
        /// A Document has been opened by the user.
        /// </summary>
        IDocument Document { get; }
    }
}
