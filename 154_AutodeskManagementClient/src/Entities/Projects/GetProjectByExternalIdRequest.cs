/*
 * Looks up a project by a string id; GetProjectByExternalIdAsync answers with GetProjectResponse.
 */
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Projects;

public class GetProjectByExternalIdRequest : RestRequest
{
    public string Id { get; set; }
}
