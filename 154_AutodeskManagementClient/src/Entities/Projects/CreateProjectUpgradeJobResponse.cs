/*
 * Result of CreateProjectUpgradeJobAsync, holding a ProjectUpgradeJob as its MarshalTarget
 * property.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects;

public class CreateProjectUpgradeJobResponse : RestResponse
{
    [MarshalTarget]
    public ProjectUpgradeJob ProjectUpgradeJob { get; set; }
}
