using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB.Tasks;
using Autodesk.SteelConnectionsDB.Transactions;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel model's side of the host's undo: one undo item (its id is the host's) a transaction that changed steel
  /// objects, holding those changes; and the changes registered during the transaction that is running.
  /// </summary>
  internal class UndoInfo
  {
    private readonly SteelAttDocument _att;
    private readonly Dictionary<Guid, UndoItemInfo> _items = new Dictionary<Guid, UndoItemInfo>();
    private readonly List<UndoItemInfoTemp> _temp = new List<UndoItemInfoTemp>();
    private Guid _currentId = Guid.Empty;

    internal UndoInfo(SteelAttDocument att)
    {
      _att = att;
    }

    internal IReadOnlyDictionary<Guid, UndoItemInfo> Items => _items;

    internal void RegisterTempUndoInfo(Document doc, UndoItemInfoTemp info) => _temp.Add(info);

    /// <summary>The undo item of the running transaction (made on first use).</summary>
    internal Guid GetUndoItemIdForSteelElementsSyncChanges()
    {
      if (_currentId == Guid.Empty)
      {
        _currentId = Guid.NewGuid();
        _items[_currentId] = new UndoItemInfo();
      }
      return _currentId;
    }

    /// <summary>Keeps the steel model changes of the transaction in its undo item.</summary>
    internal void HandleModelChanges(Guid undoId, ref string errorMsg, RevitUpdater rvtUpdater, bool bAskRevit2UpdateGraphics)
    {
      if (!_items.TryGetValue(undoId, out UndoItemInfo item))
      {
        errorMsg = "Unknown undo item " + undoId;
        return;
      }
      if (_att.ModelChanges != null)
      {
        item.SmciChanges = new SteelModelChangesIncrement(_att.ModelChanges);
        item.IdsChanged.UnionWith(item.SmciChanges.NewItems.Concat(item.SmciChanges.ChangedItems).Concat(item.SmciChanges.ErasedItems));
      }
      if (rvtUpdater != null)
        item.RvtIdsChanged.UnionWith(rvtUpdater.ChangedElements);
    }

    /// <summary>The tasks that undo items still hold (to run again on redo).</summary>
    internal IEnumerable<IASTask> GetPendingTasks() => _items.Values.Where(i => i.Task != null).Select(i => i.Task).ToList();

    /// <summary>The undo item for the warnings of a committed transaction that registered steel changes; empty otherwise.</summary>
    internal Guid GetUndoItemIdForWarnings(bool bCommitting) => bCommitting && _temp.Any() ? GetUndoItemIdForSteelElementsSyncChanges() : Guid.Empty;

    /// <summary>At the end of the host's transaction the changes registered during it are done with.</summary>
    internal void ProcessSteelElementsAsyncChangesOnEndOfTransaction(bool bCommitting, TransactionStatus status)
    {
      if (!bCommitting && _currentId != Guid.Empty)
        _items.Remove(_currentId);
      _temp.Clear();
      _currentId = Guid.Empty;
    }

    internal void ClearUndoItemInfo(Guid undoItemId) => _items.Remove(undoItemId);

    /// <summary>
    /// Undoes (or redoes) the steel side of the host's undo item: the objects it made are erased on undo; on redo they
    /// are written again.
    /// </summary>
    internal void PerformUndoRedoStepOnDwg(Document doc, Guid undoItemId, bool redo)
    {
      if (!_items.TryGetValue(undoItemId, out UndoItemInfo item) || item.SmciChanges == null)
        return;
      foreach (Guid uid in item.SmciChanges.NewItems)
      {
        var obj = _undone.TryGetValue(uid, out var erased) ? erased : SteelModelManager.Instance.GetASObject(doc, uid);
        if (obj == null)
          continue;
        if (redo)
        {
          obj.WriteToDb();
          _undone.Remove(uid);
        }
        else
        {
          obj.DelFromDb();
          _undone[uid] = obj;
        }
      }
    }

    private readonly Dictionary<Guid, Autodesk.AdvanceSteel.CADAccess.FilerObject> _undone = new Dictionary<Guid, Autodesk.AdvanceSteel.CADAccess.FilerObject>();
  }
}
