namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Describes how an editor reacts to user interaction.
    /// </summary>
    public enum EditorInteractionType
    {
        /// <summary>
        /// Dismiss is zero and therefore the default.
        /// </summary>
        Dismiss = 0,
        KeepAlive = 1,
    }
}
