using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.Tasks
{
  /// <summary>
  /// What every steel model task shares: its id, the closure of steel objects it touches (serialized uids), and the
  /// default steel material at the time it was made.
  /// </summary>
  internal abstract class ASTaskBase : IASTask
  {
    public Guid Id { get; set; }

    internal byte[] Closure { get; set; }

    /// <summary>The objects the task's closure needs to exist without being regenerated.</summary>
    internal HashSet<Guid> Support { get; set; } = new HashSet<Guid>();

    internal string DefaultSteelMaterial { get; set; } = "";

    internal ElementId DefaultSteelMaterialId { get; set; } = ElementId.InvalidElementId;

    public abstract Document Doc { get; }

    public virtual byte[] BinaryData { get => Id.ToByteArray(); set => Id = new Guid(value.AsSpan(0, 16)); }

    public virtual string Description => GetType().Name;

    public virtual string AdditionalInfo => "";

    public virtual bool ExecuteSync(bool bPropagateChanges) => Execute(bPropagateChanges);

    /// <summary>The common step after a task's own changes: nothing is left to do once they ran.</summary>
    public virtual bool Execute(bool bPropagateChanges) => true;

    public virtual ISet<Guid> GetAffectedByUITrickElementIds() => new HashSet<Guid>();

    public virtual string GetInfo() => $"Task {Id}";

    /// <summary>The task's own uids; when the full closure is asked for, it is kept as the task's closure.</summary>
    public virtual HashSet<Guid> BuildClosure(bool bBasicClosureOnly) => new HashSet<Guid>();

    public virtual void BuildTaskData()
    {
      HashSet<Guid> closure = BuildClosure(false);
      var bytes = new List<byte>();
      foreach (Guid g in closure)
        bytes.AddRange(g.ToByteArray());
      Closure = bytes.ToArray();
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
      Dispose(true);
    }
  }
}
