namespace Advance.AdvPalette
{
    /// <summary>
    /// Where a magnetised window is in a move by its title bar.
    /// </summary>
    public enum eDragStatus
    {
        kNoDrag = 0,
        kDragBegan,
        kDuringDrag,
        kDragEnded
    }
}
