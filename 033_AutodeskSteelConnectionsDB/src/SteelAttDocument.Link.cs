namespace Autodesk.SteelConnectionsDB
{
  // The steel model's link to the host's changes: pending changes, model changes, tasks and undo.
  public partial class SteelAttDocument
  {
    /// <summary>The host's changes to steel objects waiting to run.</summary>
    internal ChangesFromRvt RevitChanges => m_revitChanges ??= new ChangesFromRvt(RvtDoc);
    private ChangesFromRvt m_revitChanges;

    /// <summary>The steel model changes made since the model was last saved or synchronised (null when none).</summary>
    internal SteelModelChangesIncrement ModelChanges { get; set; }

    /// <summary>The steel model tasks queued to run after the host's transaction.</summary>
    internal Tasks.TasksQueue Tasks { get; } = new Tasks.TasksQueue();

    internal UndoInfo GetUndoInfo() => m_undoInfo ??= new UndoInfo(this);
    private UndoInfo m_undoInfo;
  }
}
