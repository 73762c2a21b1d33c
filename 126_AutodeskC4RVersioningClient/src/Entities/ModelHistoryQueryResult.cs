/*
 * Pairs history entries with the first and latest model version numbers and the query criteria.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Versioning.Client.Entities
{
    public class ModelHistoryQueryResult
    {
        public int FirstModelVersion { get; set; }
        public int LatestModelVersion { get; set; }
        public ModelHistoryQueryCriteria Criteria { get; set; }

        public IEnumerable<ModelHistoryItem> Result { get; set; }
    }
}
