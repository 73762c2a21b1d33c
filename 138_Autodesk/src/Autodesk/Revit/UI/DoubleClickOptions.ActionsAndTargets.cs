namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The actions that can be performed on a double-click.
    /// </summary>
    public enum DoubleClickAction
    {
        /// <summary>
        /// Zero is NoAction so an unset value performs nothing.
        /// </summary>
        NoAction = 0,
        EditFamily = 1,
        EditType = 2,
        ActivateView = 3,
        EnterEditMode = 4,
        DeactivateView = 5,
        EditSchedule = 6,
        Rename = 7,
        OpenView = 8,
    }

    /// <summary>
    /// The targets a double-click action can apply to.
    /// </summary>
    public enum DoubleClickTarget
    {
        /// <summary>
        /// Values are explicit and may be stored, so keep existing numbers when adding targets.
        /// </summary>
        Family = 0,
        SketchedElement = 1,
        ViewOnSheet = 2,
        Assembly = 3,
        Group = 4,
        ComponentStairs = 5,
        OutsideViewOnSheet = 6,
        ProjectBrowser = 7,
        ScheduleOnSheet = 8,
    }
}
