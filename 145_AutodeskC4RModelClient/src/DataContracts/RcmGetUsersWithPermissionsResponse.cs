/*
 * Model response that holds a mutable collection of User entries, tagged as the marshal target.
 */
using Autodesk.Http.Reflection;
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class RcmGetUsersWithPermissionsResponse : ModelRestResponse
    {
        [MarshalTarget]
        public ICollection<User> Users { get; set; }
    }
}
