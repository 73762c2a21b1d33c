/*
 * Runs the numbering options command, enabled only for an editable project document with no
 * transaction open and all numbers up to date. It shows NumberingDialog inside a transaction that
 * is kept only when the dialog is accepted and reports changes.
 */
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.NumberingUI.GUI;
using NumberingUI.Properties;
using NumberingUI.RevitCommandHandlers;
namespace Autodesk.NumberingUI.RevitCommandHandlers
{
	public class NumberingOptionsCommandHandler : RevitCommandHandler
	{
		public static readonly string REVIT_COMMAND_ID = "ID_NUMBERING_OPTIONS";

		public NumberingOptionsCommandHandler()
			: base(REVIT_COMMAND_ID)
		{
		}

		protected override bool CanExecuteCommand(UIApplication uiApp)
		{
			if (uiApp.ActiveUIDocument == null)
			{
				return false;
			}
			Document document = uiApp.ActiveUIDocument.Document;
			// IsModifiable is true while a transaction is open, so requiring it to be false leaves
			// room for the command to start its own.
			return !document.IsFamilyDocument && !document.IsReadOnly && !document.IsModifiable && NumberingSchema.AllHasUptodateNumbers(document);
		}

		protected override void ExecuteCommand(UIApplication uiApp)
		{
			if (uiApp == null)
			{
				return;
			}
			UIDocument activeUIDocument = uiApp.ActiveUIDocument;
			if (activeUIDocument == null)
			{
				return;
			}
			Document document = activeUIDocument.Document;
			if (document == null)
			{
				return;
			}
			NumberingDialog numberingDialog = null;
			try
			{
				// The transaction starts before the dialog opens so every change made from the
				// dialog falls inside it; a cancelled dialog, or an accepted one with no changes,
				// rolls everything back.
				using (Transaction transaction = new Transaction(document))
				{
					transaction.Start(Resource1.UpdateTemplateTransaction);
					numberingDialog = new NumberingDialog(uiApp, document, null);
					if (numberingDialog.ShowDialog() == true && numberingDialog.NeedsTransaction)
					{
						transaction.Commit();
					}
					else
					{
						transaction.RollBack();
					}
				}
			}
			catch
			{
				// Any exception while opening or running the dialog ends in a generic error box;
				// the finally block still closes a dialog left visible.
				ErrorMessageBox.Show(Resource1.String_ErrorOpeningDialog);
			}
			finally
			{
				if (numberingDialog != null && numberingDialog.IsVisible)
				{
					numberingDialog.Close();
				}
			}
		}
	}
}
