/*
 * Request for GetInternalModelsAsync, keyed by a string project id; it can be built empty or with
 * that id.
 */
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Models;

public class GetInternalModelsRequest : RestRequest
{
    public GetInternalModelsRequest()
    {
        //Required constructor for deserialization
    }

    public GetInternalModelsRequest(string projectId)
    {
        ProjectId = projectId;
    }

    public string ProjectId { get; set; }
}
