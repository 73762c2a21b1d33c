/*
 * Implements Revit's numbering UI callback as an external server and opens the partitioning
 * options dialog for a numbering parameter. The identity methods return a fixed name, description
 * and vendor, and one GUID that serves as both the server id and the service id.
 * ShowNumberingPartitioningDialog checks for a UI application and an active UI document, builds
 * the dialog, and shows it modally only when the dialog has data. When the dialog asks to be
 * restarted, it reopens it recursively and ORs the transaction flags across the reopenings. A
 * failure shows a task dialog through ErrorMessageBox and returns false, and the finally block
 * closes any window left visible.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using Autodesk.NumberingUI.GUI;
using NumberingUI.Properties;
using System;

namespace Autodesk.NumberingUI
{
    public class Callback : INumberingUICallback, IExternalServer
    {
        private readonly UIApplication UIApplication;
        public Callback(UIApplication uIApplication)
        {
            UIApplication = uIApplication;
        }

        public string GetDescription()
        {
            return "NumberingUI Interface";
        }

        public string GetName()
        {
            return "NumberingUI";
        }

        public Guid GetServerId()
        {
            return Guid;
        }

        public ExternalServiceId GetServiceId()
        {
            // The service id is built from the same Guid field that GetServerId returns.
            return new ExternalServiceId(Guid);
        }

        public string GetVendorId()
        {
            return "ADSK";
        }

        /// <summary>
        /// Returns true when the closed dialog reports that it needs a transaction or a carried
        /// flag already requires one; any null UI state or exception yields false.
        /// </summary>
        public bool ShowNumberingPartitioningDialog(Document document, ElementId parameterId, bool needsTransaction)
        {
            if (UIApplication == null)
            {
                return false;
            }

            if (UIApplication.ActiveUIDocument == null)
            {
                return false;
            }

            // Declared outside the try block so that the finally block can still close the window
            // after an exception.
            Autodesk.UI.Windows.ChildWindow childWindow = null;
            try
            {
                var dialog = new PartitionManyReferencesMPPOptionsDialog(
                    document,
                    UIApplication,
                    UIApplication.MainWindowHandle,
                    Resource1.PartitionMPP_Title,
                    parameterId,
                    false);

                // A dialog without data is never shown, so the call falls through and returns the
                // flag passed in.
                if (dialog.HasData)
                {
                    childWindow = dialog;
                    childWindow.ShowDialog();

                    // A restart reopens the dialog recursively, carrying the flag so far or the closed
                    // dialog's transaction flag, and the reopened call's result becomes this call's result.
                    if (childWindow is IDialog dialogStarter && dialogStarter.ShouldBeRestarted)
                    {
                        return ShowNumberingPartitioningDialog(document, parameterId, needsTransaction || dialogStarter.NeedsTransaction);
                    }

                    if (childWindow is IDialog dialogWithTransaction && dialogWithTransaction.NeedsTransaction)
                    {
                        return true;
                    }
                }

                // Example: the first call passes false, and its dialog closes asking for a restart
                // with NeedsTransaction true. The reopened call receives true, and its dialog
                // closes with no restart and NeedsTransaction false, so it reaches this line and
                // returns true.
                return needsTransaction;
            }
            catch
            {
                // Catches failures from building or showing the dialog. A nested call catches its
                // own failure and returns false, and the outer call passes that false up.
                ErrorMessageBox.Show(Resource1.String_ErrorOpeningDialog);
                return false;
            }
            finally
            {
                // Only a window that is still visible is closed, for example one left open when
                // ShowDialog throws.
                if (childWindow != null && childWindow.IsVisible)
                {
                    childWindow.Close();
                }
            }
        }

        /// <summary>
        /// Entry point with no transaction requirement carried in yet.
        /// </summary>
        public bool ShowNumberingPartitioningDialog(Document document, ElementId parameterId)
        {
            return ShowNumberingPartitioningDialog(document, parameterId, false);
        }

        /// <summary>
        /// Shows an error as a Revit task dialog whose title is the plain resource string with no
        /// automatic prefix.
        /// </summary>
        public static class ErrorMessageBox
        {
            public static void Show(string errorMessage)
            {
                TaskDialog td = new TaskDialog(Resource1.String_Revit);
                td.MainInstruction = errorMessage;
                td.TitleAutoPrefix = false;
                td.Show();
            }
        }

        private static readonly Guid Guid = new Guid("B9D830F2-D3D6-4B57-8E0B-C9D28132EA62");
    }
}
