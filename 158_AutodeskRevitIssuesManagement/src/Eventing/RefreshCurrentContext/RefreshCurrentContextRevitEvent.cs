/*
 * Reads the current document's active view and queues a background call to the view-activated
 * sequencer for it. Only plain values are read here: the document's hash code, the view's unique
 * id and whether the view is 3D. The queued delegate captures those values instead of the document
 * or view objects.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.Background;
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.ModelProvision;

namespace Autodesk.Revit.Issues.Management.Eventing.RefreshCurrentContext
{
    public sealed class RefreshCurrentContextRevitEvent : IRevitEvent
    {
        private readonly IApplicationState _applicationState;
        private readonly IBackgroundQueue _backgroundQueue;
        private readonly IViewActivatedSequencer _viewActivatedSequencer;

        public RefreshCurrentContextRevitEvent
        (
            IApplicationState applicationState,
            IBackgroundQueue backgroundQueue,
            IViewActivatedSequencer viewActivatedSequencer
        )
        {
            Check.IsNotNull(applicationState, nameof(applicationState));
            Check.IsNotNull(backgroundQueue, nameof(backgroundQueue));
            Check.IsNotNull(viewActivatedSequencer, nameof(viewActivatedSequencer));

            this._applicationState = applicationState;
            this._backgroundQueue = backgroundQueue;
            this._viewActivatedSequencer = viewActivatedSequencer;
        }

        public void Execute(CancellationToken ct)
        {
            var document = this._applicationState.CurrentDocument;

            // A missing or no-longer-valid document ends the refresh silently; the same rule
            // applies to the active view below.
            if (document is null || !document.IsValidObject)
                return;

            var view = document.ActiveView;

            if (view is null || !view.IsValidObject)
                return;

            // The hash code stands in for the document when it is passed to the sequencer.
            var documentHash = document.GetHashCode();
            var viewUniqueId = view.UniqueId;
            var is3D = view.Is3D();
            // The sequencer receives the token that the queue passes in (lct), not this method's
            // ct, so cancelling ct does not reach the queued work.
            this._backgroundQueue.AddScoped(async (_, lct) => await this._viewActivatedSequencer.SequenceViewActivated(documentHash, viewUniqueId, is3D, lct).ConfigureAwait(false));
        }
    }
}
