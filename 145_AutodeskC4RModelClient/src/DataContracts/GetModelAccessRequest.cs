/*
 * Request that names one model by its Guid for an access lookup.
 */
using Autodesk.Http;
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class GetModelAccessRequest : RestRequest
    {              
        public Guid ModelId { get; set; }
    }
}
