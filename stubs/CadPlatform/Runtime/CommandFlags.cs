// Stand-in for the CAD platform's runtime API: command flags.
namespace Autodesk.AutoCAD.Runtime
{
    [System.Flags]
    public enum CommandFlags
    {
        Modal = 0,
        Transparent = 1,
        UsePickSet = 2,
        Redraw = 4,
        Session = 0x200000
    }
}
