/*
 * Adds a sequence of user strings to a model-scoped request.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class RcmRelinquishUsersRequest : RcmModelBasedRequest
    {
        public IEnumerable<string> Users { get; set; }
    }
}
