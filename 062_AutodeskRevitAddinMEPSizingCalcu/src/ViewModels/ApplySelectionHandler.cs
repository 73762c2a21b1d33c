using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels
{
    /// <summary>
    /// Carries a size choice from the UI thread into a single model transaction.
    /// </summary>
    internal class ApplySelectionHandler : IExternalEventHandler
    {
        private readonly ExternalEvent _externalEvent;
        private readonly MEPSizingCalculatorViewModel _viewModel;
        // Snapshot of the elements captured on the UI thread before the external event fires.
        // This prevents TOCTOU issues from concurrent modifications to the shared Selection collection.
        private readonly System.Threading.Lock _gate = new System.Threading.Lock();
        private System.Collections.Generic.IReadOnlyList<ISizableElement> _snapshotElements = System.Array.Empty<ISizableElement>();
        // Snapshot profile captured on the UI thread so Execute uses the user selection, not whatever Selection[0] happens to be.
        private Profile? _snapshotProfile;

        public ApplySelectionHandler(MEPSizingCalculatorViewModel viewModel)
        {
            _viewModel = viewModel;
            // Create registers this handler, so each Raise queues one Execute call that runs later
            // in the Revit API context.
            _externalEvent = ExternalEvent.Create(this);
        }

        public void Raise()
        {
            // Profile and elements are captured under the same lock that Execute drains them with,
            // so Execute always sees a matched pair from one Raise call.
            lock (_gate)
            {
                _snapshotProfile = _viewModel.SelectedSizeRow?.Profile;
                _snapshotElements = [.. _viewModel.Selection];
            }
            _externalEvent.Raise();
        }

        public void Execute(UIApplication app)
        {
            IReadOnlyList<ISizableElement> elements;
            Profile? targetProfile;
            lock (_gate)
            {
                // Taking the snapshot and clearing it in one locked step means a second Execute
                // with no new Raise finds a null profile and returns without touching the model.
                targetProfile = _snapshotProfile;
                elements = _snapshotElements;
                // Release references after the handler drains the current batch; the next
                // UI-thread Raise() will populate these fresh.
                _snapshotProfile = null;
                _snapshotElements = System.Array.Empty<ISizableElement>();
            }

            Document? doc = app.ActiveUIDocument?.Document;
            // A null profile means no size row was selected when Raise ran, and this leaves the
            // model unchanged.
            if (doc == null || targetProfile == null)
            {
                ApplicationServices.Application.PostInHouseDbgWarn("no UI document");
                return;
            }

            AddInJournalClient.JournalWriter.WriteAsyncEvent("Apply MEP size selection", () =>
            {
                using Transaction t = new Transaction(doc, Resource.Transaction_ApplySize);
                t.Start();
                foreach (ISizableElement element in elements)
                {
                    try
                    {
                        element.ApplyProfile(doc, targetProfile);
                    }
                    catch (System.Exception ex)
                    {
                        ApplicationServices.Application.PostInHouseDbgWarn($"Failed to apply size to element '{element.StableRef}': {ex.Message}");
                        // Rethrowing after logging ends the loop at the first failing element, so
                        // the transaction is disposed without Commit and none of this batch's
                        // changes are kept.
                        throw;
                    }
                }
                t.Commit();
            }, -1);
        }

        public string GetName()
        {
            return nameof(ApplySelectionHandler);
        }
    }
}
