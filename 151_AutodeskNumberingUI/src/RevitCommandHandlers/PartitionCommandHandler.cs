/*
 * Runs the partition options command for the current selection. It is enabled for any project
 * document that isn't read-only, opens PartitionManyReferencesMPPOptionsDialog only when the
 * filtered selection holds numbered references, and runs again while the dialog asks to be
 * restarted.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using Autodesk.NumberingUI.GUI;
using NumberingUI;
using NumberingUI.Properties;
using NumberingUI.RevitCommandHandlers;

namespace Autodesk.NumberingUI.RevitCommandHandlers
{
    public class PartitionCommandHandler : RevitCommandHandler
    {
        private static readonly string REVIT_COMMAND_ID = "ID_NUMBERING_PARTITION_OPTIONS";

        public PartitionCommandHandler()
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
            bool canExecute = !document.IsFamilyDocument && !document.IsReadOnly;
            return canExecute;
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

            ChildWindow childWindow = null;
            try
            {
                // An empty filtered selection opens nothing; the dialog then builds its rows with
                // its own lookup on the same selection.
                IList<NumberedReferenceInfo> filteredReferencesInfos = Utilities.GetFilteredReferencesInfos(document, uiApp.ActiveUIDocument.Selection.GetReferences());
                if (filteredReferencesInfos.Count == 0)
                {
                    return;
                }
                // No particular parameter is targeted, so InvalidElementId is passed, and
                // NeedsTransaction keeps its default of false.
                childWindow = new PartitionManyReferencesMPPOptionsDialog(uiApp.ActiveUIDocument.Document, uiApp, uiApp.MainWindowHandle, Resource1.PartitionMPP_Title, ElementId.InvalidElementId);
                childWindow.ShowDialog();
                // A restart calls ExecuteCommand again, which re-reads the selection and opens a
                // fresh dialog; the outer call's finally block runs only after the inner call
                // returns.
                if (childWindow is IDialog dialog && dialog.ShouldBeRestarted)
                {
                    ExecuteCommand(uiApp);
                }
            }
            catch
            {
                // Errors from the selection lookup or from the dialog all show as one generic
                // message.
                ErrorMessageBox.Show(Resource1.String_ErrorOpeningDialog);
            }
            finally
            {
                if (childWindow != null && childWindow.IsVisible)
                {
                    childWindow.Close();
                }
            }
        }
    }
}
