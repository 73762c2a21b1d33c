using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB.Transactions
{
  /// <summary>Collects the document's elements whose steel objects a fabrication transaction changed, so the host updates them.</summary>
  internal class RevitUpdater
  {
    private readonly Document _doc;

    internal RevitUpdater(Document doc)
    {
      _doc = doc;
    }

    internal HashSet<ElementId> ChangedElements { get; } = new HashSet<ElementId>();

    /// <summary>Collects the elements linked to the steel objects the steel model changed.</summary>
    internal void CollectChangedElements()
    {
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(_doc);
      SteelModelChanges changes = att == null ? null : SteelDwgServices.Instance?.Changes.GetChanges(att.ExtModelId);
      if (changes == null)
        return;
      foreach (var uid in changes.NewItems.Values.Concat(changes.ChangedItems.Values))
      {
        ElementId id = att.RevitLink.GetRevitId(uid);
        if (id != ElementId.InvalidElementId)
          ChangedElements.Add(id);
      }
    }
  }
}
