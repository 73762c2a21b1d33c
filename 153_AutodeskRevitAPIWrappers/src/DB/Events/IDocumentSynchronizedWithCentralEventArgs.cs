/*
 * Exposes, read-only, the document that finished synchronizing with central.
 */
namespace Autodesk.Revit.API.Wrappers.DB.Events
{
    public interface IDocumentSynchronizedWithCentralEventArgs
    {
        IDocument Document
        {
            get;
        }
    }
}
