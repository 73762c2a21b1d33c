/*
 * Collects added and removed pushpin IDs. Set methods replace a list, while append methods add one
 * ID without checking for duplicates. The exposed lists are the live internal ones, so changes
 * made through them show up here. Any is true when either list is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Issues.Management.PushPins;

public class VisiblePushPinsChangeSummary
{
    private readonly List<Guid> _addedPushPins = new List<Guid>();
    private readonly List<Guid> _removedPushPins = new List<Guid>();

    public IList<Guid> AddedPushPins => _addedPushPins;
    public IList<Guid> RemovedPushPins => _removedPushPins;

    public void SetAddedPushPins(IList<Guid> pushPinIds)
    {
        _addedPushPins.Clear();
        _addedPushPins.AddRange(pushPinIds);
    }

    public void AppendAddedPushPin(Guid pushPinId)
    {
        _addedPushPins.Add(pushPinId);
    }

    public void SetRemovedPushPins(IList<Guid> pushPinIds)
    {
        _removedPushPins.Clear();
        _removedPushPins.AddRange(pushPinIds);
    }

    public void AppendRemovedPushPin(Guid pushPinId)
    {
        _removedPushPins.Add(pushPinId);
    }

    public bool Any()
    {
        return AddedPushPins.Any() || RemovedPushPins.Any();
    }
}
