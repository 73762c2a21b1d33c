/*
 * Routes Revit dialog requests to this add-in's own modal dialogs while it is loaded. OnStartup
 * initializes the automation client and subscribes to the UI application's ManagedCall event, and
 * OnShutdown unsubscribes. The handler picks a dialog from the runtime type of the request's
 * options and stores that dialog's modal result on the event args.
 */
using System;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using Autodesk.Revit.DB.DialogOptions;
using Autodesk.Revit.GeneratedUi.Dialogs;
using Autodesk.Revit.GeneratedUi.Framework.Automation;

namespace Autodesk.Revit.GeneratedUi
{
    public class Application : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication uiApp)
        {
            RevitAutomationClient.Init();

            // Show the dialogs requested by the host through this add-in instead of the native ones.
            var uiApplication = uiApp.getUIApplication();
            if (uiApplication != null)
            {
                // Removing the handler before adding it keeps a single subscription if OnStartup
                // runs more than once, so each request opens one dialog rather than several.
                uiApplication.ManagedCall -= ManagedCallHandler;
                uiApplication.ManagedCall += ManagedCallHandler;
            }

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication uiApp)
        {
            var uiApplication = uiApp.getUIApplication();
            if (uiApplication != null)
            {
                uiApplication.ManagedCall -= ManagedCallHandler;
            }

            return Result.Succeeded;
        }

        private void ManagedCallHandler(object sender, ManagedCallEventArgs args)
        {
            // The sender must be a UIApplication because its main window handle is the fallback
            // owner for the dialog.
            if (sender is not UIApplication uiApplication) return;
            var opts = args?.GetDialogOptions();
            if (opts == null) return;

            // A zero parent handle in the options falls back to Revit's main window handle.
            var parent = opts.GetParentHwnd() != nint.Zero
                ? opts.GetParentHwnd()
                : uiApplication.MainWindowHandle;

            // Options of any type not listed here leave args.Result as it was.
            switch (opts)
            {
                case RenameDialogOptions rename:
                    args.Result = new RenameDialog(rename).DoModal(parent);
                    break;
                case NameDialogOptions name:
                    args.Result = new NameDialog(name).DoModal(parent);
                    break;
                case SynchronizeWithCentralDialogOptions sync:
                    args.Result = new SynchronizeWithCentralDialog(sync).DoModal(parent);
                    break;
                case SheetTitleDialogOptions sheetTitle:
                    args.Result = new SheetTitleDialog(sheetTitle).DoModal(parent);
                    break;
                case WorksharingDialogOptions worksharing:
                    args.Result = new WorksharingDialog(worksharing).DoModal(parent);
                    break;
                case NewDraftingViewDialogOptions newDrafting:
                    args.Result = new NewDraftingViewDialog(newDrafting).DoModal(parent);
                    break;
                case NewPlanViewDialogOptions newPlan:
                    args.Result = new NewPlanViewDialog(newPlan).DoModal(parent);
                    break;
            }
        }
    }
}
