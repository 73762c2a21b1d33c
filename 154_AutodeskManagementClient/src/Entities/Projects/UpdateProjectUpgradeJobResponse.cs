/*
 * Result of UpdateProjectUpgradeJobAsync, returning a ProjectUpgradeJob as its MarshalTarget
 * property.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects;

public class UpdateProjectUpgradeJobResponse : RestResponse
{
    [MarshalTarget]
    public ProjectUpgradeJob ProjectUpgradeJob { get; set; }
}
