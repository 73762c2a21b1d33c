/*
 * Request for UpdateProjectUpgradeJobAsync; Id and JobId both come from ProjectUpgradeJob, which
 * must be set before either is read.
 */
using System;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects;

public class UpdateProjectUpgradeJobRequest : RestRequest
{
    public Guid Id => ProjectUpgradeJob.Id;

    public Guid JobId => ProjectUpgradeJob.JobId;

    [MarshalTarget]
    public ProjectUpgradeJob ProjectUpgradeJob { get; set; }
}
