/*
 * Exposes, read-only, the document that a saved-as event refers to.
 */
namespace Autodesk.Revit.API.Wrappers.DB.Events
{
    public interface IDocumentSavedAsEventArgs
    {
        IDocument Document
        {
            get;
        }
    }
}
