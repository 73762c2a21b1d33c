// Stand-in for the model data service's interop library: AimParameterDefinition, a user parameter to register with the parameter service.
using System.Collections.Generic;

namespace RevitExtractor.Interop
{
    public class AimParameterDefinition
    {
        public AimParameterDefinition(string id, string name, string specTypeId, bool readOnly)
        {
            Id = id;
            Name = name;
            SpecTypeId = specTypeId;
            ReadOnly = readOnly;
        }

        public string Id { get; }
        public string Name { get; }
        public string SpecTypeId { get; }
        public bool ReadOnly { get; set; }
        public bool IsHidden { get; set; }
        public string GroupBindingId { get; set; }
        public IList<string> CategoryBindingIds { get; set; }
        public string Description { get; set; }
        public string RevitCategoryId { get; set; }
    }
}
