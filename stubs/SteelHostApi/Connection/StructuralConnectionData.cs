// Stand-in for the steel host's connection API: a connection type of the catalogue (its id, description, input points and the CAD category it shows in).
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.Connection
{
    public class StructuralConnectionData
    {
        public System.Guid TypeId { get; set; }

        public string Description { get; set; } = "";

        public List<InputPointInfo> InputPointsInfo { get; } = new List<InputPointInfo>();

        /// <summary>The CAD host's category id of the connection type.</summary>
        public long RvtCategory { get; set; }

        public long GetRvtCategory() => RvtCategory;
    }
}
