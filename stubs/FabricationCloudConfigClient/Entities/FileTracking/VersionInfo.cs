// Stand-in for the fabrication cloud entities library: VersionInfo, one version of a configuration or of an object in it.
using System.Collections.Generic;

namespace Autodesk.Fabrication.Common.Entities.FileTracking
{
    public class VersionInfo
    {
        public uint? Version { get; set; }
        public string ObjectId { get; set; }
        public string ObjectName { get; set; }
        public FabricationObjectType ObjectType { get; set; }
        public List<FileChangeMapping> FileChangeMappings { get; set; } = new List<FileChangeMapping>();
        public List<VersionDependency> Dependencies { get; set; } = new List<VersionDependency>();

        public List<VersionDependency> GetDependencies() => Dependencies;
    }
}
