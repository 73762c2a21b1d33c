using Newtonsoft.Json;

namespace ModelBrowser
{
    /// <summary>
    /// A model as the pages send it: a cloud model by region, project and model GUIDs, or a local
    /// file by path; recent files come back to the pages in the same shape.
    /// </summary>
    public class RevitFileInfo
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public string Region { get; set; }

        public string ProjectGuid { get; set; }

        public string ModelGuid { get; set; }

        public bool IsPinned { get; set; }

        public System.DateTime LastOpened { get; set; }

        /// <summary>"Cloud" or "Local": the group the recent-files page shows the file under.</summary>
        [JsonIgnore]
        public string Group => IsCloudModel ? "Cloud" : "Local";

        [JsonIgnore]
        public bool IsCloudModel => !string.IsNullOrEmpty(ProjectGuid) && !string.IsNullOrEmpty(ModelGuid);
    }
}
