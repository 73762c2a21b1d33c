/*
 * Holds the Revit controlled application used for journal writing and wraps the static debug-mode
 * check; journal comments are silently dropped while App is null.
 */
using System;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.SteelConnectionsDB.Utils
{
    internal static class ApplicationUtilities
    {
        public static ControlledApplication App { get; set; }

        internal static bool IsDebugModeEnabled(String debugModeName)
        {
            return Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet(debugModeName);
        }
        internal static void WriteJournalComment(string strText, bool bIncludeTimeStamp = false)
        {
            if (App != null)
                App.WriteJournalComment(strText, bIncludeTimeStamp);
        }
    }
}
