/*
 * One upgrade job: the project Id, its own JobId, an UpgradeStatus and the request time;
 * UpdateProjectUpgradeJobRequest reads both ids here.
 */
using System;

namespace Autodesk.Management.Client.Entities.Projects
{
    public class ProjectUpgradeJob
    {
        public Guid Id { get; set; }

        public Guid JobId { get; set; }

        public ProjectUpgradeJobStatus UpgradeStatus { get; set; }

        public DateTime UpgradeRequestedAt { get;set; }
    }
}
