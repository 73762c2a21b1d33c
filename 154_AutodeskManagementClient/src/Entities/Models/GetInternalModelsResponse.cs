/*
 * Result of GetInternalModelsAsync, pairing string hub and project ids with the project's
 * C4RProjectGuid and its C4RModels.
 */
using System;
using System.Collections.Generic;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Models;

public class GetInternalModelsResponse : RestResponse
{
    public GetInternalModelsResponse()
    {
        //Required constructor for deserialization
    }

    /// <summary>
    /// Sets all four properties in one step; the parameterless constructor leaves the strings and
    /// C4RModels null and C4RProjectGuid as Guid.Empty.
    /// </summary>
    public GetInternalModelsResponse(string hubId, string projectId, Guid c4RProjectGuid, IEnumerable<Model> c4RModels)
    {
        HubId = hubId;
        ProjectId = projectId;
        C4RProjectGuid = c4RProjectGuid;
        C4RModels = c4RModels;
    }

    public string HubId { get; set; }

    public string ProjectId { get; set; }

    public Guid C4RProjectGuid { get; set; }

    public IEnumerable<Model> C4RModels { get; set; }
}
