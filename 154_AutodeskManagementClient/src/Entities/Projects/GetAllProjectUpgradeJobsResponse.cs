/*
 * Result of GetAllProjectUpgradeJobsAsync; ProjectUpgradeJobs, marked with MarshalTarget, is the
 * sequence of jobs returned.
 */
using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects;

public class GetAllProjectUpgradeJobsResponse : RestResponse
{
    [MarshalTarget]
    public IEnumerable<ProjectUpgradeJob> ProjectUpgradeJobs { get; set; }
}
