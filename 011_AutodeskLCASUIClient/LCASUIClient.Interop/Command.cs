namespace Autodesk.LCASUIClient.Interop
{
    /// <summary>
    /// The command that opened the load-analysis page; the page keeps it as its parent.
    /// </summary>
    public class Command
    {
    }
}
