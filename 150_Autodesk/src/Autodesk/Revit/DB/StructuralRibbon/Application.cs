/*
 * Registers a Revit database-level external application that does no work: startup and shutdown
 * both report success at once and touch no state. The attributes request manual transactions,
 * manual regeneration and journaling without command data.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB;
using A = Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI.StructuralRibbon;



namespace Autodesk.Revit.DB.StructuralRibbon
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  [Journaling(JournalingMode.NoCommandData)]
  public class Application : IExternalDBApplication
  {
    public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
    {
      return ExternalDBApplicationResult.Succeeded;
    }

    public ExternalDBApplicationResult OnStartup(ControlledApplication application)
    {
      return ExternalDBApplicationResult.Succeeded;
    }
  }
}
