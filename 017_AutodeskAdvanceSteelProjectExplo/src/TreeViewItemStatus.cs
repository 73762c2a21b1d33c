namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    /// <summary>The flags a tree node's status is made of.</summary>
    public enum TreeViewItemStatus
    {
        kOn = 1,
        kActive = 2,
        kReadOnly = 4,
        kFolder = 8,
        kMarked = 16,
        kSelected = 32
    }
}
