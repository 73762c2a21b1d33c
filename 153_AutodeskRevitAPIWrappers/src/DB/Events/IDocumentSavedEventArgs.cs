/*
 * Exposes, read-only, the document that a saved event refers to.
 */
namespace Autodesk.Revit.API.Wrappers.DB.Events
{
    public interface IDocumentSavedEventArgs
    {
        IDocument Document
        {
            get;
        }
    }
}
