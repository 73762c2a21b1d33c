// Stands in for the association engine library: Versions, the versions of an item.
using System.Collections.Generic;

namespace LightboxCore.DM
{
    public class Versions
    {
        public List<VersionData> Data { get; set; }
    }
}
