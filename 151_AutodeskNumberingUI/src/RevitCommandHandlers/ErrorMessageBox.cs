/*
 * Shows an error text as the main instruction of a Revit task dialog, titled with the resource
 * text and without Revit's automatic title prefix.
 */
using Autodesk.Revit.UI;
using NumberingUI.Properties;
namespace Autodesk.NumberingUI.RevitCommandHandlers
{
	public static class ErrorMessageBox
	{
		public static void Show(string errorMessage)
		{
			TaskDialog taskDialog = new TaskDialog(Resource1.String_Revit);
			taskDialog.MainInstruction = errorMessage;
			taskDialog.TitleAutoPrefix = false;
			taskDialog.Show();
		}
	}
}
