/*
 * Model response that carries a sequence of User entries.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class GetUsersWithPermissionsResponse : ModelRestResponse
    {
        public IEnumerable<User> Users { get; set; }
    }
}
