namespace Autodesk.Revit.API.Wrappers.DB.Events
{
    /// <summary>
    /// It provides data for external applications about the document being saved.
    /// </summary>
    public interface IDocumentSavingEventArgs
    {
        /// <summary>
        /// Document being saved in place, before the write happens.
        /// </summary>
        IDocument Document
        {
            get;
        }
    }
}
