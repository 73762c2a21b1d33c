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
    // The view model builds and shows its own dialog, so this command only supplies the document.
    Document document = commandData.Application.ActiveUIDocument.Document;
    var viewModel = new ViewModels.MEPSizingCalculator(document);
    viewModel.ShowDialog();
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
