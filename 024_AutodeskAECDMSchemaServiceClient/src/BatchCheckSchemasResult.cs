using System.Collections.Generic;

namespace Autodesk.AECDM.SchemaServiceClient
{
    /// <summary>
    /// Result type for batch check schemas existence.
    /// </summary>
    public class BatchCheckSchemasResult
    {
        /// <summary>
        /// Gets or sets the list of existing schema IDs.
        /// </summary>
        public IEnumerable<string> Exists { get; set; } = new List<string>();

        /// <summary>
        /// Gets or sets the list of non-existed schema IDs.
        /// </summary>
        public IEnumerable<string> NotFound { get; set; } = new List<string>();
    }
}
