using System;

namespace Autodesk.SteelConnectionsDB
{
  // The assertion helper the built code calls. The project's own version sits in AuditHelper.cs, which is not yet
  // built; drop this class when that file joins.

  /// <summary>Checks a condition and reports the message (and the exception's) as a debug warning when it fails.</summary>
  internal static class SCAssert
  {
    internal static void Assert(bool condition, String message = "", Exception ex = null,
        String user = "Steel Connections", String date = "", [System.Runtime.CompilerServices.CallerLineNumber] Int32 line = 0, [System.Runtime.CompilerServices.CallerFilePathAttribute] String file = "")
    {
      if (condition)
        return;
      message = message + "\n";
      if (ex != null)
      {
        message = message + "ExceptionMessage:" + ex.Message + "\n";
        if (ex.InnerException != null)
          message = message + "InnerExceptionMessage:" + ex.InnerException.Message + "\n";
      }
      Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(message, user, date, line, file);
      if (SteelDwgSettingsManager.Instance.EnableErrorMessages)
        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo("Cyborg: Assertion stack trace: " + Environment.StackTrace, user, date);
    }

    internal static void Assert(bool condition, Exception ex,
        String user = "Steel Connections", String date = "", [System.Runtime.CompilerServices.CallerLineNumber] Int32 line = 0, [System.Runtime.CompilerServices.CallerFilePathAttribute] String file = "")
    {
      Assert(condition, "", ex, user, date, line, file);
    }
  }
}
