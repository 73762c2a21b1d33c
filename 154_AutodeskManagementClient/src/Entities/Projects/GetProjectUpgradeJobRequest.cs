/*
 * Picks one upgrade job by its project Id and its JobId.
 */
using System;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Projects;

public class GetProjectUpgradeJobRequest : RestRequest
{
    public Guid Id { get; set; }

    public Guid JobId { get; set; }
}
