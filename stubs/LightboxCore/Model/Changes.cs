// Stands in for the association engine library: Changes, the elements added, modified and deleted between two versions of a referenced model.
using System.Collections.Generic;

namespace LightboxCore.Model
{
    public class Changes
    {
        public HashSet<string> AddedObjectIds { get; set; } = new HashSet<string>();
        public HashSet<string> ModifiedObjectIds { get; set; } = new HashSet<string>();
        public HashSet<string> DeletedObjectIds { get; set; } = new HashSet<string>();
        public Dictionary<string, List<string>> ModificationTypes { get; set; } = new Dictionary<string, List<string>>();
        public List<ChangeInfo> ElementChanges { get; set; } = new List<ChangeInfo>();

        public bool Any()
        {
            return AddedObjectIds.Count > 0 || ModifiedObjectIds.Count > 0 || DeletedObjectIds.Count > 0;
        }
    }
}
