/*
 * Request for the users who have permissions on one model, with an option to include full names.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class GetUsersWithPermissionsRequest : RestRequest
    {
        /// <summary>
        /// Both Guids are marked MarshalIgnore, and only IncludeFullName lacks that mark.
        /// </summary>
        [MarshalIgnore]
        public Guid ProjectGuid { get; set; }

        [MarshalIgnore]
        public Guid ModelGuid { get; set; }

        public bool IncludeFullName { get; set; }
    }
}
