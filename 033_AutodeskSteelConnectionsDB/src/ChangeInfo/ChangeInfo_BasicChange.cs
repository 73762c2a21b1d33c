using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnectionsDB.Worksharing;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// A change the host asks of steel objects (by their unique ids), kept in the document's pending changes until it
  /// runs. The plain change is a delete: it erases its steel objects.
  /// </summary>
  internal class ChangeInfo_BasicChange : IDisposable
  {
    internal ChangeInfo_BasicChange(SteelElementChangeType changeType, HashSet<Guid> targets)
    {
      ChangeType = changeType;
      TargetSteelElementIds = targets ?? new HashSet<Guid>();
    }

    internal SteelElementChangeType ChangeType { get; }

    internal HashSet<Guid> TargetSteelElementIds { get; private set; }

    internal virtual string Description => ChangeType.ToString();

    internal virtual bool Execute(Document doc)
    {
      if (ChangeType != SteelElementChangeType.kDelete)
        return false;
      foreach (Guid uid in TargetSteelElementIds)
        SteelModelManager.Instance.GetASObject(doc, uid)?.DelFromDb();
      return true;
    }

    /// <summary>Reports the targets to the regeneration closure (erased for a delete).</summary>
    internal virtual void ReportChanges(RegenClosure closure)
    {
      var reason = ChangeType == SteelElementChangeType.kDelete ? RegenInfo.eRegenReason.kErased : RegenInfo.eRegenReason.kHardChange;
      foreach (Guid uid in TargetSteelElementIds)
        closure.Report(uid, reason);
    }

    internal virtual void SaveTo(MemoryStream ms)
    {
      ms.Write(BitConverter.GetBytes(TargetSteelElementIds.Count), 0, sizeof(int));
      foreach (Guid uid in TargetSteelElementIds)
        ms.Write(uid.ToByteArray(), 0, 16);
    }

    internal virtual void SetFrom(byte[] buff, ref int pos)
    {
      int count = BitConverter.ToInt32(buff, pos); pos += sizeof(int);
      TargetSteelElementIds = new HashSet<Guid>();
      for (int i = 0; i < count; i++, pos += 16)
        TargetSteelElementIds.Add(new Guid(new ReadOnlySpan<byte>(buff, pos, 16)));
    }

    public virtual void Dispose()
    {
    }
  }
}
