using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// For each steel object that a connection or another element creates (a subelement), the main element it belongs
  /// to and its key among the CAD element's subelements. A main element maps to itself.
  /// </summary>
  internal class SubelementsInfo
  {
    internal struct SubelementInfo
    {
      public Guid subId;
      public int rvtSubelementId;
    }

    private readonly Dictionary<Guid, (Guid Main, int RvtSubelementId)> m_subelements = new Dictionary<Guid, (Guid, int)>();

    /// <summary>Records the subelements of a main element; returns each subelement's main element.</summary>
    internal IDictionary<Guid, Guid> BuildSubelementsIds(Guid mainId, IDictionary<Guid, SubelementInfo> subelements)
    {
      var entries = new Dictionary<Guid, Guid>();
      m_subelements[mainId] = (mainId, -1);
      if (subelements != null)
      {
        foreach (var info in subelements)
        {
          m_subelements[info.Key] = (mainId, info.Value.rvtSubelementId);
          entries[info.Key] = mainId;
        }
      }
      return entries;
    }

    /// <summary>The main element of a steel object; Guid.Empty when it is not known.</summary>
    internal Guid GetMainElement(Guid uid) => m_subelements.TryGetValue(uid, out var entry) ? entry.Main : Guid.Empty;

    /// <summary>The CAD subelement key of a steel object; -1 when it has none.</summary>
    internal int GetRvtSubelementId(Guid uid) => m_subelements.TryGetValue(uid, out var entry) ? entry.RvtSubelementId : -1;
  }
}
