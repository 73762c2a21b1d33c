namespace ModelBrowser.UI
{
    /// <summary>The external events the save-as and enable-worksharing pages raise.</summary>
    public enum ExternalEventTaskType
    {
        SaveProjectToA360,
        StartWorksharingAndCreateWorksets
    }
}
