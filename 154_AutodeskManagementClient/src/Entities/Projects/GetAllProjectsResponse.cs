/*
 * Result of GetAllProjectsAsync, with the Projects sequence as its MarshalTarget property.
 */
using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects;

public class GetAllProjectsResponse : RestResponse
{
    [MarshalTarget]
    public IEnumerable<Project> Projects { get; set; }
}
