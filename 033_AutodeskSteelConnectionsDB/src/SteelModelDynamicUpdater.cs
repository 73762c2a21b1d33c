using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel objects changed since the document's last check-out: made or changed, or whose connection was exploded
  /// or deleted. A workshared document checks out the elements linked to them before it synchronises.
  /// </summary>
  internal static class SteelModelDynamicUpdater
  {
    private static readonly ConditionalWeakTable<Document, HashSet<Guid>> s_changed = new ConditionalWeakTable<Document, HashSet<Guid>>();

    internal static void FabricationElementWillBeCreatedOrModified(Document doc, GeomObjectType type, IEnumerable<Guid> uids) => s_changed.GetOrCreateValue(doc).UnionWith(uids);

    internal static void FabricationConnectionExploded(Document doc, IEnumerable<Guid> memberUids) => s_changed.GetOrCreateValue(doc).UnionWith(memberUids);

    internal static void ElementsDeleted(Document doc, IEnumerable<Guid> uids) => s_changed.GetOrCreateValue(doc).ExceptWith(uids);

    /// <summary>The elements linked to the changed steel objects; the record is cleared.</summary>
    internal static ISet<ElementId> GetElements2Checkout(Document doc)
    {
      RvtExtLink link = SteelModelManager.Instance.GetAttachments(doc)?.RevitLink;
      var ids = new HashSet<ElementId>();
      if (link != null && s_changed.TryGetValue(doc, out HashSet<Guid> uids))
        ids.UnionWith(uids.Select(link.GetRevitId).Where(id => id != ElementId.InvalidElementId));
      Clear(doc);
      return ids;
    }

    internal static void Clear(Document doc)
    {
      if (s_changed.TryGetValue(doc, out HashSet<Guid> uids))
        uids.Clear();
    }
  }
}
