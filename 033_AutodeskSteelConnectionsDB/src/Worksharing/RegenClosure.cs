using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.SteelConnectionsDB.Worksharing
{
  /// <summary>
  /// The steel objects a set of changes makes regenerate: starting from the reported objects, each object's visit
  /// (RegenClosureVisitor) queues the objects that depend on it, until nothing new is queued.
  /// </summary>
  internal class RegenClosure
  {
    private readonly SteelAttDocument _att;
    private readonly Dictionary<Guid, RegenInfo.eRegenReason> _newItems2Process = new Dictionary<Guid, RegenInfo.eRegenReason>();
    private readonly Dictionary<Guid, RegenInfo> _regenInfos = new Dictionary<Guid, RegenInfo>();
    private readonly HashSet<Guid> _support;

    internal RegenClosure(SteelAttDocument att, bool bBuildSupport)
    {
      _att = att;
      _support = bBuildSupport ? new HashSet<Guid>() : null;
    }

    /// <summary>Reports a changed (or erased) steel object.</summary>
    internal void Report(Guid uid, RegenInfo.eRegenReason reason)
    {
      _newItems2Process.TryGetValue(uid, out RegenInfo.eRegenReason current);
      _newItems2Process[uid] = current | reason;
    }

    /// <summary>Every object to regenerate: the reported ones and those that depend on them.</summary>
    internal IEnumerable<Guid> getBasicRegenClosure()
    {
      while (_newItems2Process.Count > 0)
      {
        var item = _newItems2Process.First();
        _newItems2Process.Remove(item.Key);
        if (!_regenInfos.TryGetValue(item.Key, out RegenInfo info))
          _regenInfos[item.Key] = info = new RegenInfo();
        RegenInfo.eRegenReason before = info._reason;
        FilerObject fo = SteelModelManager.Instance.GetASObject(_att.RvtDoc, item.Key);
        if (fo != null)
          Visit(fo, new RegenClosureVisitor(_att, item.Value, info, _newItems2Process, _support));
        else
          info._reason |= item.Value;
        if (info._reason == before)
          info._reason |= item.Value;
      }
      return _regenInfos.Keys.ToList();
    }

    /// <summary>The objects that only need to exist for the closure to be rebuilt (their geometry is not updated).</summary>
    internal IEnumerable<Guid> getClosureSupport() => _support?.Except(_regenInfos.Keys).ToList();

    private static void Visit(FilerObject fo, RegenClosureVisitor v)
    {
      switch (fo)
      {
        case AutoConstructionObject o: v.visit_AutoConstructionObject(o); break;
        case ExternalConElement o: v.visit_ExternalConElement(o); break;
        case UserDefinedPoint o: v.visit_UserDefinedPoint(o); break;
        case FoldedPlate o: v.visit_FoldedPlate(o); break;
        case PlateFoldRelation o: v.visit_PlateFoldRelation(o); break;
        case ScrewBoltPattern o: v.visit_ScrewBoltPattern(o); break;
        case WeldPattern o: v.visit_WeldPattern(o); break;
        case Connector o: v.visit_Connector(o); break;
        case ConnectionHoleFeature o: v.visit_ConnectionHoleFeature(o); break;
        case FeatureObject o: v.visit_FeatureObject(o); break;
        case AtomicElement o: v.visit_AtomicElement(o); break;
      }
    }
  }
}
