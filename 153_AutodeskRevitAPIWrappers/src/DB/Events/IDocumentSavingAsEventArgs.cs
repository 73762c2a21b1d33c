namespace Autodesk.Revit.API.Wrappers.DB.Events
{
    /// <summary>
    /// It provides data for external applications about the document being saved
    /// </summary>
    public interface IDocumentSavingAsEventArgs
    {
        /// <summary>
        /// Document being saved under a new path, before the write happens.
        /// </summary>
        IDocument Document
        {
            get;
        }
    }
}
