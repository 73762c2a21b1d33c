// Stand-in for the CAD platform's cloud-collaboration layer: its message dialogs, written to the console here.
using System;

namespace CollaborationInterop
{
    public static class SharedUI
    {
        public static void ShowDesktopConnectorErrorDialog(ConnectorAvailability availability)
        {
            Console.WriteLine("Desktop service: " + availability);
        }

        public static void ShowDialogLockByOthers(string filePath, string owner, DateTime time)
        {
            Console.WriteLine(filePath + " is locked by " + owner + " since " + time);
        }

        public static void ShowDialogLockError(string filePath)
        {
            Console.WriteLine("The lock of " + filePath + " could not be checked.");
        }
    }
}
