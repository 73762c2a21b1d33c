using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

[Transaction(TransactionMode.Manual)]
[Regeneration(RegenerationOption.Manual)]
public class CmdEntryA : IExternalCommand, IExternalCommandAvailability
{
  public Result Execute(
      ExternalCommandData commandData,
      ref string message,
      ElementSet elements)
  {
    // The calculator is the application's dockable pane (a page built at start-up, not a dialog
    // made from the document): the command shows it.
    commandData.Application.GetDockablePane(Application.PaneId).Show();
    return Result.Succeeded;
  }

  public bool IsCommandAvailable(UIApplication applicationData,
      CategorySet selectedCategories)
  {
    // The command is offered only while a document is open, because Execute reads the active
    // document without a null check.
    return applicationData.ActiveUIDocument != null;
  }
}
