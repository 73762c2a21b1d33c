namespace Autodesk.LightboxUI
{
    /// <summary>
    /// The coordination state of the active document that the Lightbox palette shows.
    /// </summary>
    public class JSRevitDocState
    {
        public string DocumentTitle { get; set; }
        public int CloudModelReferencesNumber { get; set; }
        public string CurrentCloudModel { get; set; }
        public bool CurrentCloudModelHasAssociations { get; set; }
    }
}
