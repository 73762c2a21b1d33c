/*
 * Response body for one hub project, carrying the project's identifiers, its name and Guid, and a
 * sequence of InternalModelDto entries.
 */
using Autodesk.Http;
using System;
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class GetInternalModelsResponse : RestResponse
    {
        public string HubId { get; set; }
        public string ProjectId { get; set; }
        public string ProjectName { get; set; }
        public Guid C4RProjectGuid { get; set; }
        public IEnumerable<InternalModelDto> C4RModels { get; set; }
    }
}
