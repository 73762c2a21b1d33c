/*
 * Shared result of GetProjectAsync and GetProjectByExternalIdAsync, holding one Project.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects;

public class GetProjectResponse : RestResponse
{
    [MarshalTarget]
    public Project Project { get; set; }
}
