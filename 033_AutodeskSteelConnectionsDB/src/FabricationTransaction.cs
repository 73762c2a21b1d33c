using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// A change of the document and its steel model together: a host transaction (when the document is not already in
  /// one) around a fabrication transaction. Both commit together; disposed without a commit, both roll back.
  /// </summary>
  internal class FabricationTransaction : IDisposable
  {
    private readonly Transaction _rvtTrans;
    private readonly FabricationOnlyTransaction _fabTrans;
    private bool _committed;

    internal FabricationTransaction(Document doc, bool isReadOnly, string name, bool bAskRevit2UpdateGraphics = true)
    {
      if (!isReadOnly && !doc.IsModifiable)
      {
        _rvtTrans = new Transaction(doc, name);
        _rvtTrans.Start();
      }
      _fabTrans = new FabricationOnlyTransaction(doc, isReadOnly, bAskRevit2UpdateGraphics);
    }

    internal void Commit()
    {
      _fabTrans.Commit();
      _rvtTrans?.Commit();
      _committed = true;
    }

    /// <summary>Checks that the steel objects made (by their handles) are in the document's steel model.</summary>
    internal static void ValidateNewObjects(Document doc, IEnumerable<string> handles)
    {
      foreach (string handle in handles)
        SCAssert.Assert(SteelModelManager.Instance.GetASObject(doc, handle) != null, "New object " + handle + " is not in the steel model");
    }

    public void Dispose()
    {
      try
      {
        _fabTrans.Dispose();
      }
      finally
      {
        if (!_committed && _rvtTrans != null && _rvtTrans.HasStarted() && !_rvtTrans.HasEnded())
          _rvtTrans.RollBack();
      }
    }
  }
}
