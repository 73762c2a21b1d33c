using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB.Tasks
{
  /// <summary>The steel model tasks waiting to run after the host's transaction, in order.</summary>
  internal class TasksQueue : Queue<IASTask>
  {
    /// <summary>Runs and disposes every queued task; false when one of them failed.</summary>
    internal bool ExecuteAll(bool bPropagateChanges)
    {
      bool res = true;
      while (Count > 0)
        using (IASTask task = Dequeue())
          res &= task.Execute(bPropagateChanges);
      return res;
    }
  }
}
