/*
 * Exposes, read-only, the document that an opened event refers to.
 */
namespace Autodesk.Revit.API.Wrappers.DB.Events
{
    public interface IDocumentOpenedEventArgs
    {
        IDocument Document
        {
            get;
        }
    }
}
