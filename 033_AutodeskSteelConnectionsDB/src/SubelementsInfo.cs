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

    /// <summary>Forgets the objects (erased, or changed and to be mapped again).</summary>
    internal void Reset(IEnumerable<Guid> uids)
    {
      foreach (Guid uid in uids)
        m_subelements.Remove(uid);
    }

    internal void ResetAll() => m_subelements.Clear();

    /// <summary>
    /// The main element of a steel object not known yet: the object itself when the document has an element linked to
    /// it, else Guid.Empty.
    /// </summary>
    internal Guid IntegrateElement(Autodesk.Revit.DB.Document doc, Guid uid)
    {
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
      if (att == null || att.RevitLink.GetRevitId(uid) == Autodesk.Revit.DB.ElementId.InvalidElementId)
        return Guid.Empty;
      m_subelements[uid] = (uid, -1);
      return uid;
    }

    /// <summary>The subelements of the main element (not the element itself).</summary>
    internal IDictionary<Guid, SubelementInfo> GetSubelementsIds(Autodesk.Revit.DB.Document doc, Guid mainId)
    {
      var result = new Dictionary<Guid, SubelementInfo>();
      foreach (var entry in m_subelements)
        if (entry.Value.Main == mainId && entry.Key != mainId)
          result[entry.Key] = new SubelementInfo { subId = entry.Key, rvtSubelementId = entry.Value.RvtSubelementId };
      return result;
    }
  }
}
