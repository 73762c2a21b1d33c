// Stand-in for the CAD platform's application API: handler of the document-destroyed event.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void DocumentDestroyedEventHandler(object sender, DocumentDestroyedEventArgs e);
}
