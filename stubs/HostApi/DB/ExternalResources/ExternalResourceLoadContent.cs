// Stand-in for the CAD host's data-model API: ExternalResourceLoadContent, what a server hands back for a load.
namespace Autodesk.Revit.DB
{
    public class ExternalResourceLoadContent : APIObject
    {
        public ExternalResourceLoadStatus LoadStatus { get; set; } = ExternalResourceLoadStatus.Uninitialized;

        public string Version { get; set; } = "";

        public bool IsDownloaded { get; private set; }

        public void SetIsDownloaded(bool isDownloaded) => IsDownloaded = isDownloaded;

        /// <summary>Takes over another content's status, version and download flag.</summary>
        public void Sync(ExternalResourceLoadContent other)
        {
            LoadStatus = other.LoadStatus;
            Version = other.Version;
            IsDownloaded = other.IsDownloaded;
        }
    }
}
