namespace ModelBrowser.WorksharingUI
{
    /// <summary>
    /// The state of the collaboration start the analytics report: whether the cloud model is
    /// collaborated by a single user.
    /// </summary>
    public static class CollaborationProgressDialog
    {
        public static bool IsSingleUserCloudModel { get; set; }
    }
}
