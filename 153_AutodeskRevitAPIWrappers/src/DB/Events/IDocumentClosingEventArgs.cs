/*
 * Exposes, read-only, the document that a closing event refers to.
 */
namespace Autodesk.Revit.API.Wrappers.DB.Events
{
    public interface IDocumentClosingEventArgs
    {
        IDocument Document
        {
            get;
        }
    }
}
