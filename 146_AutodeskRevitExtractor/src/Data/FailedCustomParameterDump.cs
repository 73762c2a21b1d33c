using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using RevitExtractor.Interop;

namespace Autodesk.RevitExtractor.Data
{
    /// <summary>
    /// The Class <c>FailedCustomParameterDump</c> keeps the entity id of an element and the ids of its custom parameters that
    /// are failed from exports for local debugging if needed
    /// </summary>
    internal class FailedCustomParameterDump
    {
        /// <summary>
        /// Set to the AIM entity id (model id plus hex element id), not the raw element id.
        /// </summary>
        public string EntityId { get; set; }

        /// <summary>
        /// Starts empty; a dump is written only when at least one id was added.
        /// </summary>
        public List<long> CustomParameterIds { get; set; } = new List<long>();
    }
}
