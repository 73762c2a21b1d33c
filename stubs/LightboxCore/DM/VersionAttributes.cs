// Stands in for the association engine library: VersionAttributes, the attributes of a version.
using System;

namespace LightboxCore.DM
{
    public class VersionAttributes
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public int? VersionNumber { get; set; }
        public DateTime? CreateTime { get; set; }
        public DateTime? LastModifiedTime { get; set; }
        public long? StorageSize { get; set; }
        public string FileType { get; set; }
        public VersionExtension Extension { get; set; }
    }
}
