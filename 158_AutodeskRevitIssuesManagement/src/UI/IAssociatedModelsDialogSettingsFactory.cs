/*
 * Declares one parameterless factory method that returns settings for a browser dialog.
 */
namespace Autodesk.Revit.Issues.Management.UI;

public interface IAssociatedModelsDialogSettingsFactory
{
    IBrowserDialogSettings Create();
}
