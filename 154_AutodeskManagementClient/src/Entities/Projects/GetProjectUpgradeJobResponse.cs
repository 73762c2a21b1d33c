/*
 * Result of GetProjectUpgradeJobAsync, holding the single ProjectUpgradeJob marked with
 * MarshalTarget.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects;

public class GetProjectUpgradeJobResponse : RestResponse
{
    [MarshalTarget]
    public ProjectUpgradeJob ProjectUpgradeJob { get; set; }
}
