// Stands in for the association engine library: ItemVersions, the version numbers and urns of a referenced item.
using System.Collections.Generic;

namespace LightboxCore.Model
{
    public class ItemVersions
    {
        public Dictionary<int, string> VersionUrns { get; set; } = new Dictionary<int, string>();
        public int Count => VersionUrns.Count;
    }
}
