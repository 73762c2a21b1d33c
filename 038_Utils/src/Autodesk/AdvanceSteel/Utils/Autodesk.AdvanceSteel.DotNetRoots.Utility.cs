namespace Autodesk.AdvanceSteel.Utils
{
    //
    // Summary:
    //     This interface provides methods to get the debug status for the named debug mode.
    public interface IDebugModeChecker
    {
        //
        // Summary:
        //     Acquires the status for the specific debug mode name.
        //
        // Parameters:
        //   debugMode:
        //     The debug mode name to check.
        //
        // Returns:
        //     True if debug mode name is set; otherwise, false.
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool IsDebugModeSet(string debugMode);
    }
}
