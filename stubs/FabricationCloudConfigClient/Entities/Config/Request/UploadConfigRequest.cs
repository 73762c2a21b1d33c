// Stand-in for the fabrication cloud entities library: UploadConfigRequest, a local configuration folder to upload into a record.
namespace Autodesk.Fabrication.Common.Entities.Config.Request
{
    public class UploadConfigRequest
    {
        public UploadConfigRequest(string configId, string mappingFileObjectId, string name, string path)
        {
            ConfigId = configId;
            MappingFileObjectId = mappingFileObjectId;
            Name = name;
            Path = path;
        }

        public string ConfigId { get; }
        public string MappingFileObjectId { get; }
        public string Name { get; }
        public string Path { get; }
    }
}
