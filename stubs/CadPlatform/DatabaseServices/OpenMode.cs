// Stand-in for the CAD platform's data-model API: how an object is opened.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite,
        ForNotify
    }
}
