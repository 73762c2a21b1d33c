// Stand-in for the steel host's runtime API: command flags.
namespace Autodesk.AdvanceSteel.Runtime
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
