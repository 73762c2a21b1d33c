namespace Autodesk.LightboxUI.ChangesReview
{
    /// <summary>
    /// The two changes panes.
    /// </summary>
    public enum ChangesDockablePaneEnum
    {
        Review,
        Details
    }
}
