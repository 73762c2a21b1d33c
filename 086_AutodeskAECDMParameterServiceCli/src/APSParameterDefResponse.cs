using System.Collections.Generic;

namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    /// <summary>
    /// A response object for returning information regarding the created parameters
    /// </summary>
    public class APSParameterDefResponse
    {
        /// <summary>
        /// Get and set APS Parameter Definition information.
        /// </summary>
        public List<APSParameterDef> ParameterDefinitions { get; set; } = new List<APSParameterDef>();

        /// <summary>
        /// Get and set APS Parameter Creation Failure information.
        /// </summary>
        public List<APSParameterDefFailure> Failures { get; set; } = new List<APSParameterDefFailure>();
    }
}
