namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The positions a dockable pane can take.
    /// </summary>
    public enum DockPosition
    {
        /// <summary>
        /// These are explicit non-sequential codes; Top is lower than Left, so never compare
        /// positions by order.
        /// </summary>
        Left = 59420,
        Right = 59421,
        Top = 59419,
        Bottom = 59422,
        Floating = 59423,
        Tabbed = 59424,
        // docked in the view area (named by part 062)
        Viewer = 59425,
    }
}
