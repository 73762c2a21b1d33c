/*
 * Request that addresses one model by its project Guid and model Guid.
 */
using Autodesk.Http;
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class GetModelRequest : RestRequest
    {
        public Guid ProjectId { get; set; }

        public Guid ModelId { get; set; }
    }
}
