using System.Threading;

using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels
{
   /// <summary>
   /// Raise-and-execute wrapper for <see cref="ActiveSizingPanel.RecalculateTableCells"/>
   /// So we can create a modeless window that can take user input, then modify the document needed as a result, without any other mediation.
   /// If several events are raised before Revit has a chance to process them, only the last one gets executed.
   /// That's why Raise is Coalesced, the events are pooled and the loop moves to the next event after the current transaction in Execute() is done.
   /// </summary>
   internal sealed class RecalculateTableCellsHandler : IExternalEventHandler
   {
      private ExternalEvent? _externalEvent;
      private readonly ActiveSizingPanel _panel;
      private readonly Lock _gate = new Lock();
      private bool _pending;
      private bool _rebuild;

      public RecalculateTableCellsHandler(ActiveSizingPanel panel)
      {
         _panel = panel;
      }

      public void CreateEvent()
      {
         _externalEvent = ExternalEvent.CreateJournalable(this);
      }

      public void Raise() => RaiseInternal(rebuild: false);
      public void RaiseRebuild() => RaiseInternal(rebuild: true);

      /// <summary>
      /// Coalesced: collapses bursts (drag-slider ticks, mouse-wheel rotations) into a single Execute via Revit idle
      /// </summary>
      private void RaiseInternal(bool rebuild)
      {
         using (_gate.EnterScope())
         {
            // Rebuild requests are OR-ed, so a plain recalculation raised after a rebuild never
            // downgrades the pending rebuild.
            _rebuild |= rebuild;
            if (_pending)
               return; // Revit idle has not called Execute() since the last raise; it will pick up these changes.
            // Only the first raise of a burst reaches Revit; later ones just set flags that the
            // pending Execute will read.
            _pending = true;
         }

         // Raised outside the lock so the gate is never held during the call into Revit; before
         // CreateEvent this does nothing.
         var request = _externalEvent?.Raise();
         if (request != ExternalEventRequest.Accepted && request != ExternalEventRequest.Pending)
         {
            // Nothing was queued, so the next raise must reach Revit again.
            using (_gate.EnterScope())
               _pending = false;
         }
      }

      public void Execute(UIApplication app)
      {
         bool rebuild;
         using (_gate.EnterScope())
         {
            // Flags are cleared before the work runs, so a raise arriving during the recalculation
            // queues one more Execute.
            _pending = false;
            rebuild = _rebuild;
            _rebuild = false;
         }

         var doc = app.ActiveUIDocument?.Document;
         // With no active document the request is dropped, and the flags are already cleared.
         if (doc is null)
            return;

         if (rebuild)
            _panel.RebuildTable(doc);
         else
            _panel.RecalculateTableCells(doc);
      }

      public string GetName() => nameof(RecalculateTableCellsHandler);
   }
}
