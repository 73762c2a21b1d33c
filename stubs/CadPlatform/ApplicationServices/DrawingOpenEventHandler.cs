// Stand-in for the CAD platform's application API: handler of the drawing-open event.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void DrawingOpenEventHandler(object sender, DrawingOpenEventArgs e);
}
