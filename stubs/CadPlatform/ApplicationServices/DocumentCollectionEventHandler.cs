// Stand-in for the CAD platform's application API: handler of the document-collection events.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);
}
