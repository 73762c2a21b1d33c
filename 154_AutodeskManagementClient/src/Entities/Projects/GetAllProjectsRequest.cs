/*
 * Filters for GetAllProjectsAsync: a set of ProjectVersion values, an external service, a source
 * and project ids.
 */
using System.Collections.Generic;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Projects;

public class GetAllProjectsRequest : RestRequest
{
    public ICollection<ProjectVersion> VersionFilter { get; set; }

    public string ExternalService { get; set; }

    public string Source { get; set; }

    public IEnumerable<string> Ids { get; set; }
}
