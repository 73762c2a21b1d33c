/*
 * Names, by Guid, the project whose upgrade jobs GetAllProjectUpgradeJobsAsync lists.
 */
using System;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Projects;

public class GetAllProjectUpgradeJobsRequest : RestRequest
{
    public Guid Id { get; set; }
}
