/*
 * Result of UpdateProjectAsync, returning the Project marked with MarshalTarget.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects;

public class UpdateProjectResponse : RestResponse
{
    [MarshalTarget]
    public Project Project { get; set; }
}
