/*
 * Revit command for alternative C: it builds a MEPSizingCalculatorC from the active document and
 * calls that object's own ShowDialog, with no separate window class involved.
 */
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

[Transaction(TransactionMode.Manual)]
[Regeneration(RegenerationOption.Manual)]
public class CmdEntryC : IExternalCommand, IExternalCommandAvailability
{
  public Result Execute(
      ExternalCommandData commandData,
      ref string message,
      ElementSet elements)
  {
    var document = commandData.Application.ActiveUIDocument.Document;
    var viewModel = new MEPSizingCalculatorC(document);
    // Succeeded is returned once ShowDialog returns, whatever the outcome; that outcome is not
    // read.
    viewModel.ShowDialog();
    return Result.Succeeded;
  }

  public bool IsCommandAvailable(UIApplication applicationData,
      CategorySet selectedCategories)
  {
    // Reports availability only when a document is active, since Execute dereferences the active
    // document.
    return applicationData.ActiveUIDocument != null;
  }
}
