// Stands in for the association engine library: ChangesStatus, what changed in a referenced model since the version last acknowledged.
using System.Collections.Generic;

namespace LightboxCore.Model
{
    public class ChangesStatus
    {
        public int ReferenceId { get; set; } = -1;
        public int ReferenceVersion { get; set; } = -1;
        public HashSet<string> AddedElements { get; set; } = new HashSet<string>();
        public Dictionary<string, ChangeInfo> ModifiedElements { get; set; } = new Dictionary<string, ChangeInfo>();
        public Dictionary<string, ChangeInfo> DeletedElements { get; set; } = new Dictionary<string, ChangeInfo>();

        public ChangesStatus()
        {
        }

        public ChangesStatus(int referenceId, int referenceVersion)
        {
            ReferenceId = referenceId;
            ReferenceVersion = referenceVersion;
        }

        public ChangesStatus Copy()
        {
            return new ChangesStatus(ReferenceId, ReferenceVersion)
            {
                AddedElements = new HashSet<string>(AddedElements),
                ModifiedElements = new Dictionary<string, ChangeInfo>(ModifiedElements),
                DeletedElements = new Dictionary<string, ChangeInfo>(DeletedElements)
            };
        }
    }
}
