/*
 * Keeps copy and paste state per cut id in one shared instance. A copy records the source ids. A
 * paste first gets a fresh paste helper, then registers the old-to-new id map and becomes the
 * current paste. The dummy-parent callbacks carry no cut id, so they work on that current paste.
 * Destroying the cut releases its data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>The copy and paste operations in progress (one by cut id): what was copied, and how it maps to what was pasted.</summary>
  internal class CopyPasteManagerEx
  {
    internal static CopyPasteManagerEx Instance { get; } = new CopyPasteManagerEx();

    private readonly Dictionary<Guid, CopyPasteDataEx> _cuts = new Dictionary<Guid, CopyPasteDataEx>();

    /// <summary>
    /// Creates the cut's data on first use, so any callback with an unknown cut id starts from
    /// empty data.
    /// </summary>
    private CopyPasteDataEx Get(Guid cutId)
    {
      if (!_cuts.TryGetValue(cutId, out CopyPasteDataEx data))
        _cuts[cutId] = data = new CopyPasteDataEx();
      return data;
    }

    internal void OnCopyElements(Document sourceDoc, ISet<ElementId> copied, Guid cutId)
    {
      CopyPasteDataEx data = Get(cutId);
      data.InitOrigId2OrigHandle(sourceDoc, copied.ToList());
      data.InitOrigMatId2OrigUniqueId(sourceDoc, copied.ToList());
    }

    internal void BeforePasteElements(Document targetDoc, Guid cutId) => Get(cutId).PasteUtil = new PasteDbUtl();

    internal void OnPasteElements(Document targetDoc, Guid cutId, IDictionary<ElementId, ElementId> idsMap)
    {
      CopyPasteDataEx data = Get(cutId);
      foreach (var pair in idsMap)
        data.RegisterPastedElement(pair.Key, pair.Value);
      data.RemapExtObjectIdForPastedElem(targetDoc);
      // Remembered for OnReplaceDummyParents and AfterReplaceDummyParents, which have no cut id to
      // look up.
      _current = data;
    }

    private CopyPasteDataEx _current;

    /// <summary>A pasted element whose dummy parent was replaced: its steel object takes the pasted unique ids.</summary>
    internal void OnReplaceDummyParents(Document targetDoc, ElementId elemId, bool accepted, IDictionary<Guid, Guid> idsMap)
    {
      if (!accepted || _current == null)
        return;
      // The indexer lets a later pair overwrite an earlier mapping of the same key instead of
      // throwing.
      foreach (var pair in idsMap)
        _current.CopyPasteUidsMap[pair.Key] = pair.Value;
    }

    internal void AfterReplaceDummyParents(Document targetDoc) => _current?.AfterReplaceDummyParents(targetDoc);

    internal void OnCutWillBeDestroyed(Guid cutId)
    {
      if (_cuts.TryGetValue(cutId, out CopyPasteDataEx data))
      {
        data.OnRemoveCutting();
        _cuts.Remove(cutId);
      }
    }
  }
}
