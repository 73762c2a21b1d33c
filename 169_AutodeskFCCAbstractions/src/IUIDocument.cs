namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// The UI view of a document.
    /// </summary>
    public interface IUIDocument
    {
        /// <summary>
        /// The document shown in the UI.
        /// </summary>
        IDocument Document { get; }

        /// <summary>
        /// Indicates whether the UI document is still valid.
        /// </summary>
        bool IsValidObject { get; }
    }
}
