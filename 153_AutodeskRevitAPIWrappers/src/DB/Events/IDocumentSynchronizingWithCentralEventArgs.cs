/*
 * Exposes, read-only, the document that is synchronizing with central.
 */
namespace Autodesk.Revit.API.Wrappers.DB.Events
{
    public interface IDocumentSynchronizingWithCentralEventArgs
    {
        IDocument Document
        {
            get;
        }
    }
}
