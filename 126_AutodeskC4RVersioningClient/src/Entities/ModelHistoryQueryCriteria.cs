/*
 * Carries the sort order, offset and limit for a model history query. The parameterless
 * constructor sets the order to VersionDescending and sets both offset and limit to -1.
 */
using Newtonsoft.Json;

namespace Autodesk.C4R.Versioning.Client.Entities
{
    public class ModelHistoryQueryCriteria
    {
        public ModelHistoryQueryCriteria()
        {
            Order = ModelHistoryOrder.VersionDescending;
            Offset = -1;
            Limit = -1;
        }

        public ModelHistoryQueryCriteria(ModelHistoryOrder order, int offset, int limit)
        {
            Order = order;
            Offset = offset;
            Limit = limit;
        }

        public ModelHistoryOrder Order { get; set; }
        public int Offset { get; set; }
        public int Limit { get; set; }
    }
}
