// Stand-in for the fabrication cloud entities library: DownloadConfigRequest, a cloud configuration to download into a folder.
namespace Autodesk.Fabrication.Common.Entities.Config.Request
{
    public class DownloadConfigRequest
    {
        public DownloadConfigRequest(string configId, string mappingFileObjectId, string downloadPath, string name)
        {
            ConfigId = configId;
            MappingFileObjectId = mappingFileObjectId;
            DownloadPath = downloadPath;
            Name = name;
        }

        public string ConfigId { get; }
        public string MappingFileObjectId { get; }
        public string DownloadPath { get; }
        public string Name { get; }
    }
}
