using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB.Tasks
{
  /// <summary>A unit of steel model work that runs now (ExecuteSync) or as a task after the host's transaction (Execute).</summary>
  internal interface IASTask : IDisposable
  {
    Guid Id { get; set; }

    Autodesk.Revit.DB.Document Doc { get; }

    byte[] BinaryData { get; set; }

    string Description { get; }

    string AdditionalInfo { get; }

    bool ExecuteSync(bool bPropagateChanges);

    bool Execute(bool bPropagateChanges);

    ISet<Guid> GetAffectedByUITrickElementIds();

    string GetInfo();

    HashSet<Guid> BuildClosure(bool bBasicClosureOnly);

    void BuildTaskData();
  }
}
