/*
 * Holds one process-wide Hashtable of availability command handlers, shared by every instance and
 * exposed internally as AccessibilityHandlers.
 */
using System.Collections;

namespace Autodesk.Revit.UI
{
  internal class AvailabilityCommands : Autodesk.Revit.DB.APIObject
  {
    private static Hashtable sm_AvailabilityCommandHandlers = new Hashtable();

    public AvailabilityCommands()
    {
    }

    internal static Hashtable AccessibilityHandlers
    {
      get
      {
        return sm_AvailabilityCommandHandlers;
      }
    }
  }
}
