/*
 * Model response whose User collection is tagged as the marshal target.
 */
using Autodesk.Http.Reflection;
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class RcmRelinquishUsersResponse : ModelRestResponse
    {
        [MarshalTarget]
        public ICollection<User> Users { get; set; }
    }
}
