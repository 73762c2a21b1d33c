/*
 * Revit command that opens alternative B as a modal window: it wraps the active document in a
 * MEPSizingCalculatorViewModelB and gives that view model to a MEPSizingCalculatorBrowser, which
 * uses it as its data context.
 */
using Autodesk.Revit.Addin.MEPSizingCalculator.alternatives.B.ViewModels;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

[Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
[Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
public class CmdEntryB : IExternalCommand, IExternalCommandAvailability
{
  public Result Execute(
      ExternalCommandData commandData,
      ref string message,
      ElementSet elements)
  {
    Document document = commandData.Application.ActiveUIDocument.Document;
    var viewModel = new MEPSizingCalculatorViewModelB(document);
    var browser = new MEPSizingCalculatorBrowser(viewModel);
    // ShowDialog blocks, so Succeeded is returned only after the user closes the window.
    browser.ShowDialog();
    return Result.Succeeded;
  }

  public bool IsCommandAvailable(UIApplication applicationData,
      CategorySet selectedCategories)
  {
    // Available only when there is an active document, which Execute reads.
    return applicationData.ActiveUIDocument != null;
  }
}
