// Stand-in for the fabrication cloud entities library: FabricationConfigurationInfo, a configuration's record on the cloud.
namespace Autodesk.Fabrication.Common.Entities.Config
{
    public class FabricationConfigurationInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string MappingFileObjectId { get; set; }
    }
}
