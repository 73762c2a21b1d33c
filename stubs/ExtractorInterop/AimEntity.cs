// Stand-in for the model data service's interop library: AimEntity, one model element as the service stores it.
using System.Collections.Generic;

namespace RevitExtractor.Interop
{
    public class AimEntity
    {
        public string Id { get; set; }
        public Dictionary<string, object> Properties { get; set; }
        public Dictionary<string, AimReference> References { get; set; }
    }
}
