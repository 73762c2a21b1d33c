/*
 * Takes a snapshot of the active sizing panel's selected profile and its appliable elements, then
 * applies that profile to each element inside one Revit transaction when Revit runs the external
 * event. Raise stores the snapshot under a lock and raises the event. Execute takes the snapshot
 * and resets it, so each snapshot is applied at most once. CreateEvent must run before Raise,
 * because until then _externalEvent is null and Raise only records the snapshot. If any element
 * fails, the error is reported and rethrown, which ends the whole batch before Commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AddInJournalClient;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;

internal sealed class ApplySelectionHandler : IExternalEventHandler
{
    private ExternalEvent? _externalEvent;
    private readonly ActiveSizingPanel _panel;

    /// <summary>
    /// Guards the two snapshot fields. Raise writes them on the caller's thread, and Execute reads
    /// and resets them when Revit calls it.
    /// </summary>
    private readonly Lock _gate = new();
    private Profile? _snapshotProfile;
    private IReadOnlyList<ISizableElement.ISizableElement> _snapshotElements = [];

    public ApplySelectionHandler(ActiveSizingPanel panel)
    {
        _panel = panel;
    }

    public void CreateEvent() => _externalEvent = ExternalEvent.Create(this);

    public void Raise()
    {
        // The snapshot is taken at raise time, so edits to the panel before Revit calls Execute
        // don't change what gets applied. A second Raise before Execute overwrites the first
        // snapshot.
        using (_gate.EnterScope())
        {
            _snapshotProfile  = _panel.Table.SelectedRow?.Profile;
            _snapshotElements = _panel.AppliableSelection.ToArray();
        }

        _externalEvent?.Raise();
    }

    public void Execute(UIApplication app)
    {
        IReadOnlyList<ISizableElement.ISizableElement> elements;
        Profile? targetProfile;

        using (_gate.EnterScope())
        {
            targetProfile    = _snapshotProfile;
            elements         = _snapshotElements;
            // Resetting the snapshot means an Execute with no new Raise finds a null profile and
            // returns without doing anything.
            _snapshotProfile = null;
            _snapshotElements = [];
        }

        Document? doc = app.ActiveUIDocument?.Document;
        // This single check covers both a missing document and a missing profile (no selected row,
        // or a snapshot already used).
        if (doc is null || targetProfile is null)
        {
            Application.PostInHouseDbgWarn("no active UI document", "MEP Sizing Group", "2026-04-07");
            return;
        }

        JournalWriter.WriteAsyncEvent("Apply MEP size to selection", () =>
        {
            using var tx = new Transaction(doc, Resource.Transaction_ApplySize);
            // All elements change in one transaction. A rethrow from the loop leaves the using
            // block before Commit, so that batch is never committed.
            tx.Start();

            foreach (ISizableElement.ISizableElement el in elements)
            {
                try
                {
                    el.ApplyProfile(doc, targetProfile);
                }
                catch (Exception ex)
                {
                    Application.PostInHouseDbgWarn($"Failed to apply size to element '{el.StableRef}': {ex.Message}", "MEP Sizing Group", "2026-06-16");
                    throw;
                }
            }

            tx.Commit();
        });
    }

    public string GetName() => "ApplySelectionHandler";
}
